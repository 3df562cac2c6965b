/*
 * Drives the timeline footer: a text input plus two switchable panels (set phrases and stamps),
 * and the footer's on-screen position, which also moves and resizes the timeline list.
 * TeamTimelineRoot calls Setup with its submit handler, sets teamTimelineRoot and moves the footer
 * through ShowDefault, ShowFooter and HideFooter. Submitting the input passes the trimmed text to
 * that handler. Panel buttons either toggle the footer between Full and Show or swap panels
 * through the CoChangeView coroutine, which blocks touches with a clear shield until both halves
 * of the swap finish. Format undoes what Init and any running swap left behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using Obtero;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;

public class TeamTimelineFooter : GameMainContent
{
	/// <summary>
	/// Current panel; it starts as SetPhrases, the enum's first value, and is reassigned only
	/// inside CoChangeView.
	/// </summary>
	private View _view;
	[SerializeField]
	private TimelineFooterViewBase _setPhrases;
	[SerializeField]
	private TimelineFooterViewBase _stamp;
	[SerializeField]
	private UIInputCustom _input;
	[SerializeField]
	private UISprite _inputBG;
	[SerializeField]
	private UISprite _inputLabel;
	[SerializeField]
	private Button _setPhrasesButton;
	[SerializeField]
	private UISprite _setPhrasesON;
	[SerializeField]
	private UISprite _setPhrasesOFF;
	[SerializeField]
	private UISprite _stampON;
	[SerializeField]
	private UISprite _stampOFF;
	[SerializeField]
	private Button _stampButton;

	[SerializeField]
	private GameObject _listRoot;
	[SerializeField]
	private TimelineListController _listController;

	private readonly float _positonChangeDuration = 0.2f;
	private TeamTimelineFooterPosition _footerPosition = TeamTimelineFooterPosition.Hide;

	public TeamTimelineRoot teamTimelineRoot { get; set; }

	public View view { get { return _view; } }
	public UIInputCustom input { get { return _input; } }
	public TimelineListController listController { get { return _listController; } }
	public TeamTimelineFooterPosition footerPosition
	{
		get { return _footerPosition; }
		set
		{
			// Setting the same position does nothing, so tweens are not restarted and the button
			// sprites are left as they are.
			if (_footerPosition != value)
			{
				_footerPosition = value;
				TweenToPosition(_positonChangeDuration, _footerPosition.Position());
				TweenToPosition(_listRoot.transform, _positonChangeDuration, _footerPosition.TimelinePosition());
				// The list is resized and scrolled to its bottom along with the move.
				listController.ChangeHeight(_footerPosition.TimelineHeight());
				listController.SetListBottom();

				// Only the Full position shows the current panel's button as pressed; Show and
				// Hide release both buttons.
				if (_footerPosition == TeamTimelineFooterPosition.Full)
				{
					SetPhrasesButtonViewUpdate(_view == View.SetPhrases);
					StampButtonViewUpdate(_view == View.Stamp);
				}
				else
				{
					SetPhrasesButtonViewUpdate(false);
					StampButtonViewUpdate(false);
				}
			}
		}
	}

	public override void Awake()
	{
		// The scene file wired the input's submit to the talk and the two panel buttons to theirs.
		EventDelegate.Add(_input.onSubmit, OnClickTalk);
		_setPhrasesButton.onClicked = OnClickSetPhrases;
		_stampButton.onClicked = OnClickStamp;
		base.Awake();
		// Places the footer and list directly for the starting Hide position, with no tween.
		transform.localPosition = footerPosition.Position();
		listController.ChangeHeight(footerPosition.TimelineHeight());
		_listRoot.transform.localPosition = footerPosition.TimelinePosition();
	}

	/// <summary>
	/// True between the start and finish of a list drag, which TeamTimelineRoot forwards.
	/// </summary>
	public bool isDragging
	{
		get;
		set;
	}

	public void OnDragWillStart()
	{
		isDragging = true;
	}

	public void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		isDragging = false;
	}

	public override void Init()
	{
		base.Init();
		// Rechecks trimming and the lock state whenever the input gains or loses focus; Format
		// removes these two handlers again.
		EventDelegate.Add(_input.onDeselect,new EventDelegate.Callback(this.OnSelectInput));
		EventDelegate.Add(_input.onSelect, new EventDelegate.Callback(this.OnSelectInput));
		OnSelectInput();
	}

	public override void Format()
	{
		base.Format();
		CompleteTweeners();
		StopAllCoroutines();
		// A swap stopped by StopAllCoroutines never reaches its own HideClearShield, so the shield
		// is hidden here.
		if (_isChangingView)
		{
			_isChangingView = false;
			Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
		}
		EventDelegate.Remove(_input.onDeselect, new EventDelegate.Callback(this.OnSelectInput));
		EventDelegate.Remove(_input.onSelect, new EventDelegate.Callback(this.OnSelectInput));
	}

	public void OnSelectInput()
	{
		TrimInput();
		UpdateTalkButtonEnable();
	}

	private void TrimInput()
	{
		// Strips surrounding whitespace from the stored value, so a message of only spaces becomes
		// empty.
		if (_input != null && !string.IsNullOrEmpty(input.value))
		{
			string trimmedValue = input.value.Trim();
			input.value = trimmedValue;
			UpdateTalkButtonEnable();
		}
	}

	public void UpdateTalkButtonEnable()
	{
		if (teamTimelineRoot != null)
		{
			// The input stays disabled while the root's submit cool-down runs; without a root it
			// keeps its current enabled state.
			input.enabled = !teamTimelineRoot.LockSubmit();
		}

		// The label and background are tinted gray while the input is disabled and white
		// otherwise.
		Color c = input.enabled ? Color.white : Color.gray;
		_inputLabel.color = c;
		_inputBG.color = c;
	}

	public Coroutine Setup(OnSubmitDelegate onSubmit)
	{
		_onSubmit = onSubmit;

		// Each panel is initialized and hidden, and then only the current one is shown and slid in
		// (SetPhrases on first use).
		List<TimelineFooterViewBase> viewList = new List<TimelineFooterViewBase>(){ _setPhrases, _stamp};

		foreach (var view in viewList)
		{
			if (view != null)
			{
				view.Initialize();
				view.gameObject.SetActive(false);
			}
		}

		var currentView = GetView(_view);
		currentView.gameObject.SetActive(true);
		currentView.SlideIn(null);
		// Returns null, so a caller that yields on it resumes after one frame.
		return null;
	}

	public void ListHide(float duration = 0f)
	{
		_listController.ListHide(duration);
	}

	public void ListShow(float duration = 0f)
	{
		_listController.ListShow(duration);
	}

	public void OnChangedScrollBarValue()
	{

	}

	public enum View
	{
		SetPhrases,
		Stamp,
	}

	private TimelineFooterViewBase GetView(View view)
	{
		switch (view)
		{
			case View.SetPhrases:
				return _setPhrases;
			case View.Stamp:
				return _stamp;
		}
		return null;
	}

	private OnSubmitDelegate _onSubmit;

	public delegate void ChangeViewCallback();

	public delegate bool OnSubmitDelegate(string message);

	/// <summary>
	/// Asking for the panel that is already current returns null and starts nothing.
	/// </summary>
	public Coroutine ChangeView(View view, ChangeViewCallback callback = null, float duration = 0.3f)
	{
		if (_view == view)
		{
			return null;
		}

		return StartCoroutine(CoChangeView(view, callback, duration));
	}

	private bool _isChangingView;

	private IEnumerator CoChangeView(View view, ChangeViewCallback callback, float duration)
	{
		// Swaps run one at a time: a later call waits frame by frame until the earlier one clears
		// the flag.
		while (_isChangingView)
		{
			yield return 0;
		}
		_isChangingView = true;

		Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();

		// Counts finished halves: one when the old panel is off-screen and hidden, one when the
		// new panel reaches the centre. The loop below waits for 2.
		int completeCount = 0;

		var current = GetView(_view);
		var newView = GetView(view);

		// The incoming panel starts at x 1000 and moves to x 0 while the old one leaves to x
		// -1000; with a duration of 0 both jump there at once.
		newView.transform.localPosition = new Vector3(1000f, 0f, 0f);

		// The new panel is shown and slid in only from inside the old panel's SlideOut callback.
		// With the base class's immediate callbacks, the whole chain runs synchronously.
		current.SlideOut(() =>
		{
			if (duration > 0f)
			{
				TweenTo("localPosition", current.transform, duration, new Vector3(-1000f, 0f, 0f), () =>
				{
					current.gameObject.SetActive(false);
					++completeCount;
				}, EaseType.EaseInOutExpo);
			}
			else
			{
				current.transform.localPosition = new Vector3(-1000f, 0f, 0f);
				current.gameObject.SetActive(false);
				++completeCount;
			}

			newView.gameObject.SetActive(true);
			newView.SlideIn(() =>
			{
				if (duration > 0f)
				{
					TweenTo("localPosition", newView.transform, duration, new Vector3(0, 0f, 0f), () =>
					{
						++completeCount;
					}, EaseType.EaseOutCubic);
				}
				else
				{
					newView.transform.localPosition = new Vector3(0, 0f, 0f);
					++completeCount;
				}
			});
		});

		// These read _view before it is reassigned below, so they release the old panel's button.
		if (_view == View.SetPhrases)
		{
			SetPhrasesButtonViewUpdate(false);
		}

		if (_view == View.Stamp)
		{
			StampButtonViewUpdate(false);
		}

		// Updated before the halves complete, so click handlers and GetView already see the new
		// panel during the animation.
		_view = view;

		while (completeCount < 2)
		{
			yield return 0;
		}

		// The callback runs before the flag and shield are cleared.
		if (callback != null)
		{
			callback();
		}

		_isChangingView = false;

		Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
	}

	/// <summary>
	/// Each of these three position changes also hides the to-top button.
	/// </summary>
	public void ShowDefault()
	{
		footerPosition = TeamTimelineFooterPosition.Show;
		teamTimelineRoot.toTopButton.position = DTToTopButton.Position.Hide;
	}

	public void ShowFooter()
	{
		footerPosition = TeamTimelineFooterPosition.Full;
		teamTimelineRoot.toTopButton.position = DTToTopButton.Position.Hide;
	}

	public void HideFooter()
	{
		footerPosition = TeamTimelineFooterPosition.Hide;
		teamTimelineRoot.toTopButton.position = DTToTopButton.Position.Hide;
	}

	private void OnClickSetPhrases()
	{
		// Taps are ignored while isTweening reports true.
		if (isTweening()) return;

		// Tapping the current panel's button toggles the footer between Full and Show; tapping the
		// other panel's button opens Full and swaps to that panel.
		if (_view == View.SetPhrases)
		{
			if (footerPosition == TeamTimelineFooterPosition.Full)
			{
				ShowDefault();
			}
			else
			{
				ShowFooter();
			}
		}
		else
		{
			ShowFooter();
			ChangeView(View.SetPhrases);
			// Needed because ShowFooter ran while _view was still the other panel. For example,
			// from Stamp at Show, the setter presses Stamp, the swap releases it, and this line
			// presses SetPhrases.
			SetPhrasesButtonViewUpdate(true);
		}
	}

	private void OnClickStamp()
	{
		if (isTweening()) return;

		if (_view == View.Stamp)
		{
			if (footerPosition == TeamTimelineFooterPosition.Full)
			{
				ShowDefault();
			}
			else
			{
				ShowFooter();
			}
		}
		else
		{
			// Same order as the set-phrases case, with the roles swapped.
			ShowFooter();
			ChangeView(View.Stamp);
			StampButtonViewUpdate(true);
		}
	}

	private void OnClickTalk()
	{
		if (_input != null)
		{
			// Empty input is passed as null for the handler to judge. Only a true result refreshes
			// the input's enabled state and tint.
			string text = !string.IsNullOrEmpty(_input.value) ? _input.value.Trim() : null;
			if (_onSubmit != null)
			{
				bool success = _onSubmit(text);
				if (success)
				{
					UpdateTalkButtonEnable();
				}
			}
		}
	}

	/// <summary>
	/// pressed shows the OFF sprite and hides the ON one; false does the reverse.
	/// </summary>
	public void SetPhrasesButtonViewUpdate(bool pressed)
	{
		_setPhrasesON.gameObject.SetActive(!pressed);
		_setPhrasesOFF.gameObject.SetActive(pressed);
	}

	public void StampButtonViewUpdate(bool pressed)
	{
		_stampON.gameObject.SetActive(!pressed);
		_stampOFF.gameObject.SetActive(pressed);
	}
}
