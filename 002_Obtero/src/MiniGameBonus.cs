/*
 * Bonus display that counts a number up and then flies its icon to a target. Show must run first.
 * It restores the icon's start position, scale and active state, and coroutines cannot start on an
 * inactive object.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MiniGameBonus : Beltelio.Scene.BaseScript {

    [SerializeField]
    private NumberImage _bonus;
    [SerializeField]
    private Transform _shootTransform;

    private Vector3 _defaultShootPosition;

    public override void Awake() {
        base.Awake();

        _defaultShootPosition = _shootTransform.localPosition;
    }

    #region Public

    public void Show() {
        _shootTransform.localPosition = _defaultShootPosition;
        _shootTransform.gameObject.SetActive(true);
        _shootTransform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
        this.gameObject.SetActive(true);
    }

    public void UpdateNumber(long target, MiniGameCombo.OnCompleteDelegate callback) {
        StartCoroutine(CoUpdateNumber(target, callback));
    }

    /// <summary>
    /// Counts from 0 to target over 0.2 seconds, polling each frame until the tween ends. If there
    /// is no number image, the callback runs at once.
    /// </summary>
    private IEnumerator CoUpdateNumber(long target, MiniGameCombo.OnCompleteDelegate callback) {
        if (_bonus != null) {
            _bonus.number = 0;
            var tweener = HOTween.To(_bonus, 0.2f, new TweenParms().Prop("number", new PlugLong(target)).
                                     Ease(EaseType.Linear));
            while (!tweener.isComplete) {
                yield return new WaitForEndOfFrame();
            }
        }

        if (callback != null) {
            callback();
        }
    }

    public void ShootBonus(Vector3 position, MiniGameCombo.OnCompleteDelegate callback) {
        StartCoroutine(CoShootBonus(position, callback));
    }

    /// <summary>
    /// Flies the icon to a world position over 0.4 seconds with EaseInBack. It then calls back
    /// before hiding the icon and this object, so the callback still sees both active.
    /// </summary>
    private IEnumerator CoShootBonus(Vector3 position, MiniGameCombo.OnCompleteDelegate callback) {
        Debug.Log(_shootTransform.position + "=>" + position);
        var tweener = HOTween.To(_shootTransform, 0.4f,
                                 new TweenParms().Prop("position", position).
                                 Ease(EaseType.EaseInBack));
        while (!tweener.isComplete) {
            yield return new WaitForEndOfFrame();
        }

        if (callback != null) {
            callback();
        }

        _shootTransform.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
    #endregion
}
