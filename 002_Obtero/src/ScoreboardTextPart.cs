/*
 * One cell of a scoreboard that shows a formatted value and animates changes as a flip. The
 * visible sprite, blank or before, is squashed to zero width; then the after sprite is stretched
 * back to full width; at the end before takes the new text and after is hidden. The value setter
 * decides whether to animate, and UpdateValue kills any running tween and restores scales first,
 * so a new value cuts off an unfinished flip. Format and Reset return the cell to a still state,
 * and SetHyphen shows a dash.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// スコアボードの文字部分。
/// </summary>
public class ScoreboardTextPart : Beltelio.Scene.BaseScript {
    /// <summary>
    /// 数値更新処理のデフォルト秒数
    /// </summary>
    public static readonly float defaultUpdateDuration = 0.04f;

    [SerializeField] private UISprite _blankSprite;
    [SerializeField] private UISprite _beforeSprite;
    [SerializeField] private UISprite _afterSprite;
    [SerializeField] private SpacingLabel _beforeLabel;
    [SerializeField] private SpacingLabel _afterLabel;

    private Tweener _shrinkTweener;
    private Tweener _stretchTweener;

    /// <summary>
    /// Static, so setting updateDuration changes the flip speed of every cell.
    /// </summary>
    private static float _updateDuration = defaultUpdateDuration;
    private int _value;

    // 回転数表示
    [SerializeField]
    private bool _isRotation = true;

    public static float updateDuration {
        get { return _updateDuration; }
        set { _updateDuration = value; }
    }

    private string _stringFormat = "{0}";
    public string stringFormat {
        get { return _stringFormat; }
        set { _stringFormat = value; }
    }

    public int value {
        get {
            return _value;
        }
        set {
            var duration = 0f;
            // A flip only plays when rotation is on and either the value changes or the blank is
            // showing; setting 5 over 5 updates at once, while the first value after Reset flips
            // even when it is 0.
            if (_isRotation) {
                var activeBlank = _blankSprite.gameObject.activeSelf;
                if (_value != value || activeBlank) {
                    duration = _updateDuration;
                }
            }
            UpdateValue(value, duration);
            // _value is stored after UpdateValue has started, so it already holds the target if
            // Format cuts the flip short.
            _value = value;
        }
    }

    /// <summary>
    /// 整形
    /// </summary>
    public override void Format() {
        base.Format();

        // A running tween means the cell is mid-flip: it is killed and the still layout is shown
        // with _value in the deactive color.
        if (_shrinkTweener != null) {
            _shrinkTweener.Kill();
            _shrinkTweener = null;

            _blankSprite.transform.localScale = Vector3.one;
            _beforeSprite.transform.localScale = Vector3.one;

            _blankSprite.gameObject.SetActive(false);
            _afterSprite.gameObject.SetActive(false);
            _beforeSprite.gameObject.SetActive(true);

            _afterLabel.text = _beforeLabel.text = string.Format(stringFormat, _value.ToString());
            _beforeSprite.color = Scoreboard.deactiveColor;
        }

        if (_stretchTweener != null) {
            _stretchTweener.Kill();
            _stretchTweener = null;

            _beforeSprite.transform.localScale = Vector3.one;
            _afterSprite.transform.localScale = Vector3.one;

            _blankSprite.gameObject.SetActive(false);
            _afterSprite.gameObject.SetActive(false);
            _beforeSprite.gameObject.SetActive(true);

            _afterLabel.text = _beforeLabel.text = string.Format(stringFormat, _value.ToString());
            _beforeSprite.color = Scoreboard.deactiveColor;
        }
    }

    /// <summary>
    /// 値を更新する
    /// 
    /// 更新演出
    /// 1. 変化前の文字を圧縮する
    /// 2. 変化後の文字を伸ばす
    /// </summary>
    private void UpdateValue(int after, float duration) {
        // The sprite to squash is chosen before the cleanup below hides the blank, so the choice
        // reflects what was visible when the call came in.
        var activeBlank = _blankSprite.gameObject.activeSelf;
        var shrink = activeBlank ? _blankSprite : _beforeSprite; // 圧縮するゲームオブジェクト
        var stretch = _afterSprite; // 伸ばすゲームオブジェクト

        if (_shrinkTweener != null) {
            _shrinkTweener.Kill();
            _shrinkTweener = null;

            _blankSprite.transform.localScale = Vector3.one;
            _beforeSprite.transform.localScale = Vector3.one;

            _blankSprite.gameObject.SetActive(false);
        }

        // Cutting off the stretch puts the new value on both labels straight away.
        if (_stretchTweener != null) {
            _stretchTweener.Kill();
            _stretchTweener = null;

            _beforeSprite.transform.localScale = Vector3.one;
            _afterSprite.transform.localScale = Vector3.one;

            _afterLabel.text = _beforeLabel.text = string.Format(stringFormat, after.ToString());
        }

        // A flip needs a positive duration and an active object; otherwise the still layout at the
        // end of the method is shown.
        if (duration > 0f && gameObject.activeInHierarchy) {
            // 伸ばすゲームオブジェクトに変更後の数値を設定する
            stretch.spriteName = shrink.spriteName;
            stretch.color = shrink.color;
            _afterLabel.text = string.Format(stringFormat, after.ToString());

            // 変化前のゲームオブジェクトを潰して、
            shrink.transform.localScale = Vector3.one;
            // The after sprite starts at zero width, so it stays invisible until the second tween.
            stretch.transform.localScale = new Vector3(0f, 1f, 1f);
            // The two tweens run one after the other for one duration each, so with the default
            // 0.04 s a change takes 0.08 s.
            _shrinkTweener = HOTween.To(shrink.transform, duration, new TweenParms()
                .Prop("localScale", new Vector3(0f, 1f, 1f))
                .Ease(EaseType.EaseInOutSine)
                .OnComplete(() => {
                _shrinkTweener = null;
                shrink.gameObject.SetActive(false); // 元の数値を非表示にして、
                stretch.gameObject.SetActive(true);

                    // 伸ばすゲームオブジェクトを表示する
                    _stretchTweener = HOTween.To(stretch.transform, duration, new TweenParms()
                        .Prop("localScale", Vector3.one)// デフォルトのスケールに戻す
                        .Ease(EaseType.EaseInOutSine)
                        .OnComplete(() => {
                            // Once the stretch ends, before shows the new text and after is
                            // hidden, which restores the layout the next flip starts from.
                            _beforeSprite.transform.localScale = Vector3.one;
                            _beforeLabel.text = _afterLabel.text;
                            _beforeSprite.gameObject.SetActive(true);
                            _afterSprite.gameObject.SetActive(false);
                            _stretchTweener = null;
                        }));
                }));
            return;
        }

        // Without a flip, the blank and after sprites are hidden and both labels take the new
        // value at once.
        _blankSprite.gameObject.SetActive(false);
        _afterSprite.gameObject.SetActive(false);
        _beforeSprite.gameObject.SetActive(true);
        _afterLabel.text = _beforeLabel.text = string.Format(stringFormat, after.ToString());
    }

    /// <summary>
    /// 文字をアクティブにする
    /// </summary>
    /// <param name="isActive">文字をアクティブにするか</param>
    public void SetActive(bool isActive) {
        // Both sprites get the same color, so the flip does not change color halfway.
        _afterSprite.color = _beforeSprite.color = isActive ? Scoreboard.activeColor : Scoreboard.deactiveColor;
    }

    /// <summary>
    /// ハイフンにする
    /// </summary>
    public void SetHyphen() {
        _blankSprite.gameObject.SetActive(false);
        _afterSprite.gameObject.SetActive(false);
        _beforeSprite.gameObject.SetActive(true);
        // Only the labels change; _value keeps its previous number.
        _beforeLabel.text = _afterLabel.text = "－";
    }

    /// <summary>
    /// リセットする
    /// </summary>
    public void Reset() {
        if (_shrinkTweener != null) {
            _shrinkTweener.Kill();
            _shrinkTweener = null;
        }
        if (_stretchTweener != null) {
            _stretchTweener.Kill();
            _stretchTweener = null;
        }
        // The blank is shown again, so the next value set flips in from it even when unchanged.
        _blankSprite.gameObject.SetActive(true);
        _blankSprite.transform.localScale = Vector3.one;
        _beforeSprite.gameObject.SetActive(false);
        _afterSprite.gameObject.SetActive(false);
        _value = 0;
        _beforeLabel.text = string.Empty;
        _afterLabel.text = string.Empty;
        // The format goes back to "{0}", so a format set by a caller does not survive a reset.
        _stringFormat = "{0}";
        _beforeSprite.color = Scoreboard.deactiveColor;
    }
}
