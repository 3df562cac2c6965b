/*
 * Slides a card box in and out. Show activates it at x 500 and moves it to the centre in 0.2 s.
 * Hide moves it to x -500 in 0.2 s and only then deactivates it. Open plays the box's opening
 * clip.
 */
using UnityEngine;
using Beltelio.Scene;
using HOTween = Holoville.HOTween.HOTween;
using EaseType = Holoville.HOTween.EaseType;

public class PracticeCardDispenser : BaseScript {

	[SerializeField]
	private GameObject _container;

	[SerializeField]
	private Animation _animation;

    public delegate void OnShowDelegate();
    public delegate void OnHideDelegate();
    private Vector3 INIT_POSITION = new Vector3(500, 0, 0);
    private Vector3 LAST_POSITION = new Vector3(-500, 0, 0);
    private bool _isShowing;

    public override void Init() {
        base.Init();
        // Init leaves the box visible if Show already ran, since _isShowing stays true until
        // Hide's tween ends.
        if (!_isShowing)    _container.gameObject.SetActive(false);
    }

    public void Show(OnShowDelegate callback) {
        _isShowing = true;
        _container.gameObject.SetActive(true);
        _container.transform.localPosition = INIT_POSITION;
        HOTween.To(
            _container.transform, 0.2f,
            new Holoville.HOTween.TweenParms().
                Prop("localPosition", Vector3.zero).
                Ease(EaseType.EaseInOutSine).
                OnComplete(() => {
                    if (callback != null) callback();
                })
        );
    }

    public void Hide(OnHideDelegate callback) {
        HOTween.To(
                _container.transform, 0.2f,
                new Holoville.HOTween.TweenParms().
                Prop("localPosition", LAST_POSITION).
                Ease(EaseType.EaseInCubic).
                OnComplete(() => {
                    _isShowing = false;
                    _container.gameObject.SetActive(false);
                    if (callback != null) callback();
                })
        );
    }

    public void Open() {
		// The clip is played by name, so the Animation component must hold a clip with exactly
		// this name.
		_animation.Play ("CardBoxOpenAnimation");
    }
}
