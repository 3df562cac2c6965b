/*
 * Animates a full-screen cut-in made of top and bottom shield panels with a half-transparent talk
 * shield between them. Open slides the panels from the center to y = ±250 in 0.2 s and then fades
 * the talk shield to 0.5. Close fades the talk shield out first, slides the panels back to zero,
 * and then deactivates the whole object. The fade variants snap the panels open and only change
 * alpha, leaving the object active.
 */
using UnityEngine;
using Beltelio.Scene;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MiniGameFullCutin : BaseScript {
    [SerializeField]
    private ColorObject _talkShield;
    [SerializeField]
    private ColorObject _topShield;
    [SerializeField]
    private ColorObject _bottomShield;
    
    private Tweener _tweener;

    public void Open() {
        // シールド用Y座標.
        if (_tweener != null) {
            _tweener.Kill();
        }
        _tweener = HOTween.To(_topShield.transform
            , 0.2f
            , new TweenParms()
                .Prop("localPosition", new Vector3(0, 250f))
                .Ease(EaseType.EaseOutCubic)
        );

        // _tweener ends up holding this bottom-panel tween, whose completion reveals the talk
        // shield.
        _tweener = HOTween.To(_bottomShield.transform
            , 0.2f
            , new TweenParms()
                .Prop("localPosition", new Vector3(0, -250f))
                .Ease(EaseType.EaseOutCubic)
                .OnComplete(delegate()
                {
                    _talkShield.gameObject.SetActive(true);
                    // Starting from fully transparent makes the 0.1 s fade to 0.5 visible even if
                    // the shield was left at another alpha.
                    _talkShield.alpha = 0f;
                    _talkShield.ChangeAlpha(0.5f, 0.1f);
                })
        );
    }

    /// <summary>
    /// シールドを開いた状態にしてフェードしながら開きます
    /// </summary>
    public void OpenFadeIn() {
        OpenInstantly();
        _topShield.alpha = 0f;
        _bottomShield.alpha = 0f;
        _talkShield.alpha = 0f;
        _topShield.ChangeAlpha(1f, 0.3f);
        _bottomShield.ChangeAlpha(1f, 0.3f);
        _talkShield.ChangeAlpha(0.5f, 0.3f);
    }

    /// <summary>
    /// シールドを開いた状態にする
    /// </summary>
    private void OpenInstantly() {
        _topShield.transform.localPosition = new Vector3(0, 250f);
        _bottomShield.transform.localPosition = new Vector3(0, -250f);
        _talkShield.gameObject.SetActive(true);
    }

    /// <summary>
    /// シールドを開いてフェードしながら閉じます
    /// </summary>
    public void CloseFadeOut() {
        // Sets up the fully open, fully opaque look so the fade to zero has a known start; the
        // object stays active afterwards.
        OpenInstantly();
        _topShield.alpha = 1f;
        _bottomShield.alpha = 1f;
        _talkShield.alpha = 0.5f;
        _topShield.ChangeAlpha(0f, 0.3f);
        _bottomShield.ChangeAlpha(0f, 0.3f);
        _talkShield.ChangeAlpha(0f, 0.3f);
    }

    public void Close() {
        if (_tweener != null) {
            _tweener.Kill();
        }
        // セリフシールドのAlphaを下げてから閉じる
        _talkShield.alpha = 0.5f;
        // The panels start closing only once the 0.1 s fade has finished, inside this callback,
        // and the object is deactivated when the bottom panel reaches the center.
        _talkShield.ChangeAlpha(0, 0.1f, delegate() {
            _talkShield.gameObject.SetActive(false);
            _tweener = HOTween.To(_topShield.transform
                , 0.2f
                , new TweenParms()
                    .Prop("localPosition", new Vector3(0f, 0f))
                    .Ease(EaseType.EaseInSine)
            );

            _tweener = HOTween.To(_bottomShield.transform
                , 0.2f
                , new TweenParms()
                    .Prop("localPosition", new Vector3(0f, 0f))
                    .Ease(EaseType.EaseInSine)
                    .OnComplete(delegate()
                    {
                        gameObject.SetActive(false);
                    })
            );
        });
    }
}
