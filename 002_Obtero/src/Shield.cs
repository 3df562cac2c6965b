/*
 * A reference-counted fading overlay built on an NGUI panel. Display raises displayCounter, and
 * only the first call activates the object and uses HOTween to tween Alpha, which pushes the value
 * to every child widget, up to maxAlpha over duration. Hide lowers the counter, and only when it
 * reaches zero without Persist does it fade to 0 and then deactivate. Nested calls just run their
 * callback at once. Before a new fade, an unfinished tween is completed and the current alpha
 * restored, so the new fade starts from where the old one stopped. A negative counter is clamped
 * and reported once.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero.Models.Data;
using System;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class Shield : MonoBehaviour {

	public delegate void OnTapShield();

	public event OnTapShield onTapShield;

	[SerializeField]
	private UIPanel _panel;

	public float duration = 0.2f;

	public float maxAlpha = 0.5f;

    private string _shieldName = string.Empty;

    private float _alpha;

    /// <summary>
    /// HOTween drives this property by its name string "Alpha", so renaming it breaks both fades.
    /// Values set before Awake fills widgets are ignored.
    /// </summary>
    public float Alpha {
        get { return _alpha; }
        set {
            if (widgets != null) {
                _alpha = value;
                for (int i = 0; i < widgets.Length; ++i) {
                    UIWidget widget = widgets[i];
                    widget.alpha = _alpha;
                }
            }
        }
    }

    public int depth {
        get { return _panel.depth; }
        set { _panel.depth = value; }
    }

	public bool isDisplaying {
		get {
			return displayCounter > 0;
		}
	}

    private Tweener _tweener;
	
	protected UIWidget[] widgets;

	protected int displayCounter;

	protected bool isPersisting;

    private bool _reportedError;

	public virtual void Awake()
	{
		widgets = gameObject.GetComponentsInChildren<UIWidget>(true);

		if (_panel == null) {
			_panel = GetComponent<UIPanel>();
		}

        _shieldName = gameObject.name;
	}

	public virtual void Display(System.Action onComplete = null, float z = 0)
	{
        // When TutorialManager reports a changed layer, this shield's object is handed to
        // ChangeLayer before it is shown.
        if (Singleton<TutorialManager>.Instance.isLayerChanged) {
            Singleton<TutorialManager>.Instance.ChangeLayer(gameObject);
        }

		isPersisting = false;

        // A z of 0 means "keep the current z", so this call can never move the shield to exactly z
        // = 0.
        if (z != 0) {
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
		}

		// Only the 0→1 transition fades in. For example, two Display calls give a counter of 2,
		// and the second call just fires onComplete without touching alpha.
		if(++displayCounter == 1) {

			if(_tweener != null && !_tweener.isComplete) {

                // Completing the tween jumps alpha to that tween's end value. The saved alpha is
                // put back so the next fade starts from what is currently on screen.
                var a = Alpha;

				_tweener.Complete();
				_tweener = null;

                Alpha = a;
			}

			gameObject.SetActive(true);

			// With no widgets there is nothing to tween, so the callback runs immediately.
			if(widgets.Length > 0) {

				_tweener = HOTween.To(this, duration, new TweenParms().
					Prop("Alpha", maxAlpha).
                    OnComplete(() => { if (null != onComplete) { onComplete(); } }));
			} else {
				if (null != onComplete) {
					onComplete();
				}
			}
		} else {
			if (null != onComplete) {
				onComplete();
			}
		}
	}

	public virtual void Hide(System.Action onComplete = null)
	{
		// The counter drops even while persisting. isPersisting only stops the fade-out at zero
		// and is cleared again by the next Display.
		if(--displayCounter == 0 &&
			!isPersisting) {

			if (_tweener != null && !_tweener.isComplete) {
                var a = Alpha;

                _tweener.Complete();
				_tweener = null;

                Alpha = a;
			}

			if (widgets.Length > 0) {

				_tweener = HOTween.To(this, duration, new TweenParms().
					Prop("Alpha", 0).
					OnComplete(() => {
						gameObject.SetActive(false);
						if (null != onComplete) {
							onComplete();
						}
					}));
			} else {

				gameObject.SetActive(false);

				if (null != onComplete) {
					onComplete();
				}
			}
		} else {
			if (null != onComplete) {
				onComplete();
			}
		}

        // Unbalanced Hide calls push the counter below zero. Here it is clamped back to 0, and the
        // first occurrence per instance is sent to the error service with the object name, a stack
        // trace and the main player's id when one exists.
        if (0 > displayCounter) {
	        displayCounter = 0;
            if (!_reportedError) {
                _reportedError = true;
                var stackTrace = new System.Diagnostics.StackTrace(true).ToString();
                long? userId = null;
                if (MyUserData.Instance.mainPlayer != null) {
                    userId = MyUserData.Instance.mainPlayer.userId;
                }
                var message = string.Format("ShieldName:{0} StackTrace:{1}", gameObject.name, stackTrace);
                Obtero.Service.ErrorServiceGenerated.New()
                    .Report("DisplayCounter is negative", null, message, null, null, userId, () => { }, (metadata) => { });
            }
		}
    }

	/// <summary>
	/// Does nothing on an inactive object. Otherwise the next Hide that reaches zero leaves the
	/// shield shown.
	/// </summary>
	public void Persist()
	{
		if (!gameObject.activeSelf) {
			return;
		}

		isPersisting = true;

		// A fade-out is already under way: it is stopped, alpha is snapped back to maxAlpha and
		// the object is kept active.
		if(displayCounter == 0 &&
			_tweener != null &&
			!_tweener.isComplete) {

			_tweener.Complete();
			_tweener = null;

			Alpha = maxAlpha;
			gameObject.SetActive(true);
		}
	}

	private void OnClick()
	{
		if(onTapShield != null) {
			// Taps are ignored while a fade is running, so onTapShield fires only once the shield
			// has settled.
			if(_tweener == null || _tweener.isComplete) {
				onTapShield();
			}
		}
	}
}
