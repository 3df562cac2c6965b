/*
 * Slides a rapid-tap button in and out on the fishing screen, playing a particle effect while it
 * is shown. Clicks are passed to the callback given to Show, and Hide or Format drop that callback
 * so later clicks do nothing.
 */
using UnityEngine;

/// <summary>
/// 釣り場画面に表示される連射ボタン
/// </summary>
public class FishingChanceTimeButton : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private SlideInOutButton _slideInOut;
    [SerializeField]
    private ParticleSystem _particle;

    public delegate void OnClick();
    private OnClick _onClick;

    /// <summary>
    /// 表示します。
    /// </summary>
    /// <param name="onClick">チャンスタイムボタンをクリックした際のコールバック。</param>
    public override void Awake()
    {
        // After the base setup, a UIButtonMessage is added to the first Collider under the slide
        // button, searching inactive children too. A click then sends OnChanceTimeButtonClick to
        // this object by name, so renaming that method breaks the link.
        base.Awake();
        // as the scene file wired
        UIButtonMessage chance = _slideInOut.GetComponentInChildren<Collider>(true).gameObject.AddComponent<UIButtonMessage>(); chance.target = gameObject; chance.functionName = "OnChanceTimeButtonClick";
    }

    public void Show(OnClick onClick = null)
    {
        _onClick = onClick;

        _slideInOut.Show(false,
            delegate ()
            {
                // The particle starts only when the slide-in completes, not at the moment Show is
                // called.
                _particle.Play();
            });
    }

    /// <summary>
    /// 非表示にします。
    /// </summary>
    public void Hide()
    {
        _particle.Stop();
        _onClick = null;

        _slideInOut.Hide(false);
    }

    /// <summary>
    /// 連射ボタンのUnityが自動で呼ぶコールバック
    /// </summary>
    private void OnChanceTimeButtonClick()
    {
        _particle.Stop();

        // With no callback, a click only stops the particle.
        if (_onClick != null)
        {
            _onClick();
        }
    }

    public override void Format()
    {
        _onClick = null;
        base.Format();
    }
}
