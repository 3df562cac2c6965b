/*
 * Displays a teamwork bonus score with its icon, then flies the icon to a world position and hides
 * the whole object. Awake records the icon's starting local position, and Show resets the icon to
 * it, choosing the fever sprite and a 1.3 scale when fever is at maximum. ShootBonus tweens the
 * icon over 0.4 seconds, waits for the tween, runs the callback and deactivates everything.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class MiniGameTeamworkBonus : Beltelio.Scene.BaseScript
{
    [SerializeField] private NumberImage _bonus;
    [SerializeField] private UISprite _icon;
    [SerializeField] private Transform _shootTransform;

    private Vector3 _defaultShootPosition;

    public override void Awake()
    {
        base.Awake();
        _defaultShootPosition = _shootTransform.localPosition;
    }

    public void Show(int score, bool isFeverMax)
    {
        if (_bonus != null)
        {
            _bonus.SetNumber(score);
        }

        // This reset is needed because the previous shoot left the icon at its target.
        _shootTransform.localPosition = _defaultShootPosition;
        _shootTransform.gameObject.SetActive(true);
        if (isFeverMax)
        {
            _icon.spriteName = "icon_teamwork_battle_points_fever";
            _shootTransform.localScale = Vector3.one * 1.3f;
        }
        else
        {
            _icon.spriteName = "icon_teamwork_battle_points";
            _shootTransform.localScale = Vector3.one;
        }
        _icon.gameObject.SetActive(true);

        gameObject.SetActive(true);
    }

    public void ShootBonus(Vector3 position, MiniGameCombo.OnCompleteDelegate callback)
    {
        StartCoroutine(CoShootBonus(position, callback));
    }

    private IEnumerator CoShootBonus(Vector3 position, MiniGameCombo.OnCompleteDelegate callback)
    {
        var tweener = HOTween.To(_shootTransform, 0.4f, 
            new TweenParms().Prop("position", position)
                            .Ease(EaseType.EaseInBack));
        // Polls once per frame until the tween reports completion.
        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        // The callback runs before the icon and this object are deactivated.
        if (callback != null)
        {
            callback();
        }
        _shootTransform.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
