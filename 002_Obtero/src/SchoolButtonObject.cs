/*
 * Sets up a menu button that shows its mob characters when active or a dark filter when inactive,
 * and tints that filter while the button is held. SetUp must run first, because OnPress reads the
 * _isActive flag it stores.
 */
using UnityEngine;
using System.Collections;

public class SchoolButtonObject : MobCrowd
{
    [SerializeField]
    private UISprite _filterSprite;

    [SerializeField]
    private GameObject _mobRoot;

    private static readonly Color tapColor = new Color(1.0f, 1.0f, 1.0f, 0.4f);
    private static readonly Color inactiveColor = new Color(0.0f, 0.0f, 0.0f, 0.3f);
    private static readonly Color inactiveTapColor = new Color(0.0f, 0.0f, 0.0f, 0.2f);

    /// <summary>
    /// 画像を表示するか.
    /// </summary>
    private bool _isActive = true;

    public IEnumerator SetUp(bool isActive)
    {
        _isActive = isActive;

        if (_filterSprite != null)
        {
            // The filter always starts in the inactive black tint at 30% alpha, and it is visible
            // only when the button is inactive.
            _filterSprite.color = inactiveColor;
            _filterSprite.gameObject.SetActive(!_isActive);
        }

        if (_mobRoot != null)
        {
            _mobRoot.SetActive(_isActive);
        }

        if (_isActive)
        {
            // The base class's CoCreate runs only for active buttons, and SetUp waits for it to
            // finish.
            yield return StartCoroutine(CoCreate());
        }

        yield return 0;
    }

    // ボタンを押したときにフィルタをかける
    public void OnPress(bool isDown)
    {
        if (_filterSprite == null) return;

        if (isDown)
        {
            // While pressed, an active button gets a translucent white flash and an inactive one a
            // lighter black tint.
            _filterSprite.color = (_isActive) ? tapColor : inactiveTapColor;
            _filterSprite.gameObject.SetActive(true);
        }
        else
        {
            // On release, the filter returns to the visibility and tint that SetUp left.
            _filterSprite.gameObject.SetActive(!_isActive);
            _filterSprite.color = inactiveColor;
        }
    }
}
