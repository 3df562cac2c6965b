/*
 * Drives the timeline footer. The footer moves between Full, Show and Hide, switches between a
 * set-phrase view and a stamp view, and has a text input for sending messages. Setting
 * footerPosition tweens the footer, the game field and the list root together, and pauses the
 * list's task queue while hidden. ChangeView slides the old view out and the new one in under a
 * clear shield, one change at a time. Sends go through DTSubmit, which starts a cooldown that
 * blocks further sends; Update lifts it when the time runs out.
 */
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps each footer position to local positions for the footer, the field and the list root; any
/// other value gives the origin.
/// </summary>
public static class GameTimelineFotterPositionExt
{
	private static readonly Vector3 footerFullPosition = new Vector3(0f, 65f, 0f);

	private static readonly Vector3 footerShowPosition = new Vector3(0f, -290f, 0f);

	private static readonly Vector3 footerHidePosition = new Vector3(0f, -680f, 0f);

	private static readonly Vector3 fieldFullPosition = new Vector3(0f, 130f, 0f);

	private static readonly Vector3 fieldShowPosition = new Vector3(0f, 0f, 0f);

	private static readonly Vector3 fieldHidePosition = new Vector3(0f, 0f, 0f);

	private static readonly Vector3 listFullPosition = new Vector3(0f, 510f, 0f);

	private static readonly Vector3 listShowPosition = new Vector3(0f, 150f, 0f);

	private static readonly Vector3 listHidePosition = new Vector3(0f, 80f, 0f);

	public static Vector3 Position(this GameTimelineFotter.Position self)
	{
		switch (self)
		{
		case GameTimelineFotter.Position.Full:
			return GameTimelineFotterPositionExt.footerFullPosition;
		case GameTimelineFotter.Position.Show:
			return GameTimelineFotterPositionExt.footerShowPosition;
		case GameTimelineFotter.Position.Hide:
			return GameTimelineFotterPositionExt.footerHidePosition;
		}
		return Vector3.zero;
	}

	public static Vector3 FieldPosition(this GameTimelineFotter.Position self)
	{
		switch (self)
		{
		case GameTimelineFotter.Position.Full:
			return GameTimelineFotterPositionExt.fieldFullPosition;
		case GameTimelineFotter.Position.Show:
			return GameTimelineFotterPositionExt.fieldShowPosition;
		case GameTimelineFotter.Position.Hide:
			return GameTimelineFotterPositionExt.fieldHidePosition;
		}
		return Vector3.zero;
	}

	public static Vector3 ListPosition(this GameTimelineFotter.Position self)
	{
		switch (self)
		{
		case GameTimelineFotter.Position.Full:
			return GameTimelineFotterPositionExt.listFullPosition;
		case GameTimelineFotter.Position.Show:
			return GameTimelineFotterPositionExt.listShowPosition;
		case GameTimelineFotter.Position.Hide:
			return GameTimelineFotterPositionExt.listHidePosition;
		}
		return Vector3.zero;
	}
}

public class GameTimelineFotter : GameMainContent
{
	public delegate void ChangeViewCallback();

	public enum Position
	{
		Full,
		Show,
		Hide
	}

	public enum View
	{
		SetPhrases,
		Stamp
	}

	private GameTimelineFotter.View _view;

	[SerializeField]
	private GameTimelineRoot _dtRoot;

	[SerializeField]
	private TimelineFooterViewSetPhrases _setPhrases;

	[SerializeField]
	private TimelineFooterViewStamp _stamp;

	[SerializeField]
	private UIPanel _viewsPanel;

	[SerializeField]
	private TimelineListController _listController;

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
	private Transform _listRoot;

	[SerializeField]
	private Transform _listRootView;

	private readonly float _positonChangeDuration = 0.2f;

	/// <summary>
	/// Starts at Hide, matching where Awake places the footer.
	/// </summary>
	private GameTimelineFotter.Position _footerPosition = GameTimelineFotter.Position.Hide;

	/// <summary>
	/// Set while CoChangeView runs. It keeps view changes one at a time, and Format uses it to
	/// lower a shield left by an interrupted change.
	/// </summary>
	private bool _isChangingView;

	private GameState.GameDetailData _current;

	private GamePlayerData _myPlayer;

	/// <summary>
	/// Cooldown after a send. While it runs, the input is disabled and DTSubmit refuses to send.
	/// </summary>
	private RealtimeIntervalTimer _submitInterval = new RealtimeIntervalTimer();

	public GameTimelineFotter.View view
	{
		get
		{
			return this._view;
		}
	}

	public GameTimelineRoot dtRoot
	{
		get
		{
			return this._dtRoot;
		}
	}

	public TimelineListController listController
	{
		get
		{
			return this._listController;
		}
	}

	public UIInputCustom input
	{
		get
		{
			return this._input;
		}
	}

	public GameTimelineFotter.Position footerPosition
	{
		get
		{
			return this._footerPosition;
		}
		// Tweens only when the value changes, but always updates isTimelineTaskEnabled, so the
		// list queue runs in Full and Show and pauses in Hide. In Show both toggles are passed
		// false and the views panel is hidden. Otherwise the toggle of the current view is passed
		// true and the panel is shown.
		set
		{
			if (this._footerPosition != value)
			{
				this._footerPosition = value;
				base.TweenToPosition(this._dtRoot.field.transform, this._positonChangeDuration, this._footerPosition.FieldPosition(), null, Holoville.HOTween.EaseType.EaseInOutSine);
				base.TweenToPosition(this._listRoot, this._positonChangeDuration, this._footerPosition.ListPosition(), null, Holoville.HOTween.EaseType.EaseInOutSine);
				base.TweenToPosition(this._positonChangeDuration, this._footerPosition.Position(), delegate
				{
				}, Holoville.HOTween.EaseType.EaseInOutSine);
				if (this._footerPosition == GameTimelineFotter.Position.Show)
				{
					this.SetPhrasesButtonViewUpdate(false);
					this.StampButtonViewUpdate(false);
					this._viewsPanel.alpha = 0f;
				}
				else
				{
					this.SetPhrasesButtonViewUpdate(this._view == GameTimelineFotter.View.SetPhrases);
					this.StampButtonViewUpdate(this._view == GameTimelineFotter.View.Stamp);
					this._viewsPanel.alpha = 1f;
				}
				this._listController.SetListBottom();
			}
			this._listController.isTimelineTaskEnabled = (this._footerPosition != GameTimelineFotter.Position.Hide);
		}
	}

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the buttons, and the input's submit to the talk
		WireTaps(new GameObject[] { this._setPhrasesButton.gameObject, this._stampButton.gameObject }, new string[] { "OnClickSetPhrases", "OnClickStamp" });
		EventDelegate.Add(this._input.onSubmit, this.OnClickTalk);
		// Snaps to the Hide spot without a tween, so the first footerPosition change starts from
		// the matching place.
		this.transform.localPosition = GameTimelineFotter.Position.Hide.Position();
	}

	public bool isDragging
	{
		get;
		set;
	}

	public void OnDragWillStart()
	{
		this.isDragging = true;
	}

	public void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		this.isDragging = false;
	}

	/// <summary>
	/// Looks up the local user's player in the selected game. With no selected game, or a user who
	/// is not a player in it, _myPlayer stays null, which keeps the input disabled.
	/// </summary>
	public override void Init()
	{
		base.Init();
		if (this._input != null)
		{
			EventDelegate.Add(this._input.onDeselect, new EventDelegate.Callback(this.OnDeselectInput));
			EventDelegate.Add(this._input.onSelect, new EventDelegate.Callback(this.OnSelectInput));
		}
		this._current = GameServiceGenerated.New().GetSelectedGameDetail();
		if (this._current != null)
		{
			this._myPlayer = this._current.GetGamePlayerData(MyUserData.Instance.mainPlayer.id);
		}
		else
		{
			this._myPlayer = null;
		}
	}

	/// <summary>
	/// Tweens are completed and coroutines stopped, so an interrupted CoChangeView cannot clear its
	/// flag or lower its shield; this does both. It also removes the input handlers that Init
	/// added.
	/// </summary>
	public override void Format()
	{
		base.Format();
		base.CompleteTweeners();
		base.StopAllCoroutines();
		if (this._isChangingView)
		{
			this._isChangingView = false;
			Singleton<ShieldManager>.Instance.HideClearShield(null);
		}
		if (this._input != null)
		{
			EventDelegate.Remove(this._input.onDeselect, new EventDelegate.Callback(this.OnDeselectInput));
			EventDelegate.Remove(this._input.onSelect, new EventDelegate.Callback(this.OnSelectInput));
		}
	}

	/// <summary>
	/// Once the cooldown ends, the timer is stopped so IsStarted turns false, and the input is
	/// enabled again.
	/// </summary>
	private void Update()
	{
		if (this._submitInterval.CheckEnded())
		{
			this._submitInterval.Stop();
			this.UpdateTalkButtonEnable();
		}
	}

	public void OnSelectInput()
	{
		this.TrimInput();
		this.UpdateTalkButtonEnable();
	}

	public void OnDeselectInput()
	{
		this.TrimInput();
		this.UpdateTalkButtonEnable();
	}

	private void TrimInput()
	{
		if (this._input != null && !string.IsNullOrEmpty(this._input.value))
		{
			string value = this._input.value.Trim();
			this._input.value = value;
			this.UpdateTalkButtonEnable();
		}
	}

	private void UpdateTalkButtonEnable()
	{
		// The input is usable only when the user has a player in this game and no cooldown is
		// running; the label and background are tinted white or gray to match.
		this._input.enabled = (this._myPlayer != null && !this._submitInterval.IsStarted());
		Color color = this._input.enabled ? Color.white : Color.gray;
		this._inputLabel.color = color;
		this._inputBG.color = color;
	}

	public void OnClickTalk()
	{
		if (this._input != null)
		{
			// Empty input becomes null, which DTSubmit refuses for messages.
			string text = (!string.IsNullOrEmpty(this._input.value)) ? this._input.value.Trim() : null;
			if (this.DTSubmit(GameActionType.Message, 0, text))
			{
				this.UpdateTalkButtonEnable();
			}
		}
	}

	public void SetPhrasesButtonViewUpdate(bool pressed)
	{
		this._setPhrasesON.gameObject.SetActive(!pressed);
		this._setPhrasesOFF.gameObject.SetActive(pressed);
	}

	public void StampButtonViewUpdate(bool pressed)
	{
		this._stampON.gameObject.SetActive(!pressed);
		this._stampOFF.gameObject.SetActive(pressed);
	}

	/// <summary>
	/// Initializes each footer view and sets the input state. If the user has no player here, it
	/// disables the input and both toggles. It then shows and slides in the current view. It
	/// returns null, so callers have nothing to wait on.
	/// </summary>
	public Coroutine Setup()
	{
		foreach (object viewValue in Enum.GetValues(typeof(GameTimelineFotter.View)))
		{
			GameTimelineFotter.View view = (GameTimelineFotter.View)((int)viewValue);
			TimelineFooterViewBase footerView = this.GetView(view);
			if (footerView != null)
			{
				footerView.Initialize();
			}
		}
		this.OnDeselectInput();
		if (this._myPlayer == null)
		{
			if (this._input != null)
			{
				this._input.enabled = false;
				UISprite inputLabel = this._inputLabel;
				Color color = Color.gray;
				this._inputBG.color = color;
				inputLabel.color = color;
			}
			this._setPhrasesButton.IsEnabled = false;
			this._stampButton.IsEnabled = false;
		}
		TimelineFooterViewBase currentView = this.GetView(this._view);
		currentView.gameObject.SetActive(true);
		currentView.SlideIn(null);
		return null;
	}

	public void ListHide(float duration = 0f)
	{
		this._listController.ListHide(duration);
	}

	public void ListShow(float duration = 0f)
	{
		this._listController.ListShow(duration);
	}

	public void OnChangedScrollBarValue()
	{
	}

	private TimelineFooterViewBase GetView(GameTimelineFotter.View view)
	{
		if (view == GameTimelineFotter.View.SetPhrases)
		{
			return this._setPhrases;
		}
		if (view != GameTimelineFotter.View.Stamp)
		{
			return null;
		}
		return this._stamp;
	}

	/// <summary>
	/// Returns null and does nothing when the view is already current; otherwise it returns the
	/// coroutine, which callers can yield on.
	/// </summary>
	public Coroutine ChangeView(GameTimelineFotter.View view, GameTimelineFotter.ChangeViewCallback callback = null, float duration = 0.3f)
	{
		if (this._view == view)
		{
			return null;
		}
		return base.StartCoroutine(this.CoChangeView(view, callback, duration));
	}

	/// <summary>
	/// Waits for any running change, raises a clear shield and parks the new view 1000 units to the
	/// right. The old view slides to -1000 and is hidden, then the new one slides to 0. Each
	/// finished move adds one to completeCount, and the callback runs and the shield lowers once it
	/// reaches 2. With duration 0 both moves are instant.
	/// </summary>
	private IEnumerator CoChangeView(GameTimelineFotter.View view, GameTimelineFotter.ChangeViewCallback callback, float duration)
	{
		while (this._isChangingView)
		{
			yield return 0;
		}
		this._isChangingView = true;
		Singleton<ShieldManager>.Instance.DisplayClearShield(null);
		int completeCount = 0;
		TimelineFooterViewBase current = this.GetView(this._view);
		TimelineFooterViewBase newView = this.GetView(view);
		newView.transform.localPosition = new Vector3(1000f, 0f, 0f);
		current.gameObject.SetActive(true);
		current.SlideOut(delegate
		{
			if (duration > 0f)
			{
				this.TweenTo("localPosition", current.transform, duration, new Vector3(-1000f, 0f, 0f), delegate
				{
					current.gameObject.SetActive(false);
					int count = completeCount;
					completeCount = count + 1;
				}, Holoville.HOTween.EaseType.EaseInOutExpo);
			}
			else
			{
				current.transform.localPosition = new Vector3(-1000f, 0f, 0f);
				current.gameObject.SetActive(false);
				int count = completeCount;
				completeCount = count + 1;
			}
			newView.gameObject.SetActive(true);
			newView.SlideIn(delegate
			{
				if (duration > 0f)
				{
					this.TweenTo("localPosition", newView.transform, duration, new Vector3(0f, 0f, 0f), delegate
					{
						int previousCount = completeCount;
						completeCount = previousCount + 1;
					}, Holoville.HOTween.EaseType.EaseOutCubic);
				}
				else
				{
					newView.transform.localPosition = new Vector3(0f, 0f, 0f);
					int previousCount = completeCount;
					completeCount = previousCount + 1;
				}
			});
		});
		// These read the old _view: the view being left is passed false and the other one, with
		// two views the new one, is passed true. _view changes right away, before the slides
		// finish.
		this.SetPhrasesButtonViewUpdate(this._view != GameTimelineFotter.View.SetPhrases);
		this.StampButtonViewUpdate(this._view != GameTimelineFotter.View.Stamp);
		this._view = view;
		while (completeCount < 2)
		{
			yield return 0;
		}
		if (callback != null)
		{
			callback();
		}
		this._isChangingView = false;
		Singleton<ShieldManager>.Instance.HideClearShield(null);
		yield break;
	}

	/// <summary>
	/// Ignored while the scene root animates or this footer tweens. Tapping the current view's
	/// button shows the default layout when the footer is Full and the footer otherwise. Tapping
	/// the other button switches views and shows the footer unless it is already Full.
	/// </summary>
	private void OnClickSetPhrases()
	{
		if (this.dtRoot.sceneRoot.isAnimete() || base.isTweening())
		{
			return;
		}
		if (this._view == GameTimelineFotter.View.SetPhrases)
		{
			if (this.footerPosition == GameTimelineFotter.Position.Full)
			{
				this._dtRoot.ShowDefault();
			}
			else
			{
				this._dtRoot.ShowDTFooter();
			}
		}
		else
		{
			this.ChangeView(GameTimelineFotter.View.SetPhrases, null, 0.3f);
			if (this.footerPosition != GameTimelineFotter.Position.Full)
			{
				this._dtRoot.ShowDTFooter();
			}
			else
			{
				this.SetPhrasesButtonViewUpdate(true);
			}
		}
	}

	/// <summary>
	/// Same rules as OnClickSetPhrases, for the stamp view.
	/// </summary>
	private void OnClickStamp()
	{
		if (this.dtRoot.sceneRoot.isAnimete() || base.isTweening())
		{
			return;
		}
		if (this._view == GameTimelineFotter.View.Stamp)
		{
			if (this.footerPosition == GameTimelineFotter.Position.Full)
			{
				this._dtRoot.ShowDefault();
			}
			else
			{
				this._dtRoot.ShowDTFooter();
			}
		}
		else
		{
			this.ChangeView(GameTimelineFotter.View.Stamp, null, 0.3f);
			if (this.footerPosition != GameTimelineFotter.Position.Full)
			{
				this._dtRoot.ShowDTFooter();
			}
			else
			{
				this.StampButtonViewUpdate(true);
			}
		}
	}

	/// <summary>
	/// Returns false without sending while the cooldown runs, opening an error dialog unless
	/// CheckOpenAndStackDialog reports one. It also returns false for an empty message. Otherwise
	/// it hands the action to dtRoot and returns true; the cooldown starts only when dtRoot calls
	/// back.
	/// </summary>
	public bool DTSubmit(GameActionType type, int id = 0, string text = "")
	{
		this.UpdateTalkButtonEnable();
		if (this._submitInterval.IsStarted())
		{
			if (!Singleton<SystemMessageManager>.Instance.CheckOpenAndStackDialog("timelineSubmitErrorDialog"))
			{
				Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("game_timeline_submit_error_title"), Localization.instance.Get("game_timeline_submit_error_message"), SystemMessageManager.DialogButtonType.Ok, null, SeId.Button, SystemMessageManager.DialogButtonType.None, null, SeId.Button, null, null);
			}
			return false;
		}
		if (type == GameActionType.Message && string.IsNullOrEmpty(text))
		{
			return false;
		}
		this.dtRoot.DTSubmit(type, id, text, delegate(GameActionType sendType)
		{
			// A stamp starts a 3-second cooldown and any other type 10 seconds, measured from the
			// type passed back.
			this._submitInterval.Start((float)((sendType != GameActionType.Stamp) ? 10 : 3));
			this.UpdateTalkButtonEnable();
		});
		return true;
	}

	private bool OnSubmitMessage(string message)
	{
		return this.DTSubmit(GameActionType.Message, 0, message);
	}

	/// <summary>
	/// A stamp is sent with its id and an empty text.
	/// </summary>
	private bool OnSubmitStamp(int stampId)
	{
		return this.DTSubmit(GameActionType.Stamp, stampId, string.Empty);
	}
}
