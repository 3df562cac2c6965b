/*
 * Runs a live game timeline shown in a footer list. Startup lays out the header and footer, then
 * loads the latest entries. After that, Update polls for newer entries on a realtime interval,
 * drags at the list ends load older history, and DTSubmit posts new entries. The lowest and
 * highest sequence numbers received are kept, so each service call asks for entries beyond them.
 * Polling is gated by a pause counter, and history loads and submissions wait for any poll already
 * in flight.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;

using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTimelineRoot : GameMainContent
{
	[SerializeField] protected GameTimelineScene _sceneRoot;
	public GameTimelineScene sceneRoot { get { return _sceneRoot; } }
    
	[SerializeField] private GameObject _field;
    public GameObject field { get { return _field; } }

	/// <summary>
	/// Counts pauses against resumes, and polling runs only at zero. Setting false adds a pause and
	/// setting true removes one. For example, during startup the count goes from 1 (Initialize) to
	/// 2 (UpdateTimeline), then back to 1 (its completion) and 0 (the startup callback).
	/// </summary>
	int _timerCounter = 0;
	public bool isCountTimer 
	{ 
        get 
        { 
            return (_timerCounter == 0);  
        } 
        set 
        {
            if ( value ) 
                _timerCounter--;
            else
                _timerCounter++;
        } 
    }

	/// <summary>
	/// True while a poll started from Update is in flight; CoWaitTimelineUpdating waits on this
	/// flag.
	/// </summary>
	bool _inTimelineUpdating = false;
	bool inTimelineUpdating
	{
		get { return _inTimelineUpdating; }
		// Only an actual change shows or hides the clear shield, so repeated sets do not stack
		// shield calls.
		set { 
			if ( _inTimelineUpdating != value ) {
				_inTimelineUpdating = value;
				if ( _inTimelineUpdating ) {
					ShieldManager.Instance.DisplayClearShield(null);
				} else {
					ShieldManager.Instance.HideClearShield(null);
				}
			}
		}
	}
	
	[SerializeField] private UIRoot _uiRoot;
	[SerializeField] private UIInputCustom _inputCustom;

	[SerializeField] private GameTimelineFotter _dtFooter;
	public GameTimelineFotter dtFooter{ get { return _dtFooter; } }

	[SerializeField] private DTToTopButton _toTopButton;
	/// <summary>
	/// Passed to UpdateTimeline as the avatar speed: the first for the startup load, the second for
	/// polling.
	/// </summary>
	public static float timelineLogAvatarInsertSpeed = 0.1f;
	public static float timelineNewAvatarInsertSpeed = 0.3f;

	RealtimeIntervalTimer _pollingTimer = new RealtimeIntervalTimer();
	/// <summary>
	/// Assigning a value restarts the interval timer with it; Update checks the timer for expiry.
	/// </summary>
	public float pollingTimer
	{
		set { _pollingTimer.Start(value); }
	}

	public long apiFirstGetSeqNumber { get { return _apiFirstGetSeqNumber; } }
	public long apiLastGetSeqNumber { get { return _apiLastGetSeqNumber; } }
	/// <summary>
	/// int.MaxValue means nothing has been received yet, and UpdateListHistory runs only once the
	/// value drops below it.
	/// </summary>
	long _apiFirstGetSeqNumber = int.MaxValue;

	/// <summary>
	/// -1 is what DTUpdate receives as the last sequence number before anything has arrived.
	/// </summary>
	long _apiLastGetSeqNumber = -1;

	/// <summary>
	/// Widens the received range to cover the given entries. Starting from empty, sequence numbers
	/// 5, 7 and 3 leave first at 3 and last at 7. An empty list changes neither.
	/// </summary>
	public void UpdateSeqNumber( List<TimelineListItem.TimelineListItemParam> newTimeline )
	{
		foreach ( var info in newTimeline ) {
			if ( apiLastGetSeqNumber < info.seqNumber )
			{
				_apiLastGetSeqNumber = info.seqNumber;
			}
			if ( info.seqNumber < apiFirstGetSeqNumber ) {
				_apiFirstGetSeqNumber = info.seqNumber;
			}
		}
	}

	override public void Awake()
	{
		base.Awake();
		// as the scene file wired
		WireTaps(new GameObject[] { _toTopButton.button.gameObject }, new string[] { "OnToTopClick" });
		WireTaps("OnClickArrow");
        _cachedTransform = transform;
	}
	
	// 初期化
	public void Initialize(System.Action onComplete)
	{
		// Adds the pause that the startup completion later removes, and hides the list at once
		// with a zero duration.
		isCountTimer = false;
		inTimelineUpdating = false;
		dtFooter.ListHide(0f);
		
		if(onComplete != null){
			onComplete();
		}
	}
	
	// スタートアップ試合の状態に応じて表示を行う
	public void Startup(System.Action onComplete)
	{
		StartCoroutine(CoStartup(onComplete));
	}
	
	IEnumerator CoStartup(System.Action onComplete)
	{
		// Waits one frame, then for the footer setup to finish, before setting the layout.
		yield return 0;
		yield return dtFooter.Setup();
		
		_toTopButton.position = DTToTopButton.Position.Hide;
		ShowDefault();
		
		// Checks each frame until neither the scene nor the footer is animating.
		while(_sceneRoot.isAnimete() || dtFooter.isTweening())
		{
			yield return 0;
		}

		dtFooter.ListShow(0.2f);
		
		yield return 0;
		// After the list starts showing, waits a frame and then until every footer tween has
		// finished.
		while ( this.dtFooter.tweeners.Count > 0 ) {
			yield return 0;
		}

		// Loads the latest entries by replacing the list rather than appending. If timeline tasks
		// are still queued, input stays shielded and polling resumes only when the list reports
		// completion. The handler unsubscribes itself, so it runs only once.
		UpdateTimeline( false, timelineLogAvatarInsertSpeed, delegate() {
			if ( dtFooter.listController.timelineTasksCount > 0 ) {
				ShieldManager.Instance.DisplayClearShield( null );
				TimelineListController.TimelineCallback cb = null;
				cb = delegate() {
					dtFooter.listController.timelineComplete -= cb;
					isCountTimer = true;
					ShieldManager.Instance.HideClearShield( null );
				};
				dtFooter.listController.timelineComplete += cb;
			} else {
				isCountTimer = true;
			}

			if(onComplete != null){
				onComplete();
			}
		});
	}
	
	public void Hide()
	{
		dtFooter.footerPosition = GameTimelineFotter.Position.Hide;
	}

	// シーン開始時
	public override void Init()
	{
		base.Init();

		// These drag handlers drive header and footer hiding and history loading; Format removes
		// the same handlers.
		dtFooter.listController.timeline.onDragWillStart += timeline_onDragWillStart;
		dtFooter.listController.timeline.onDragFinished += timeline_onDragFinished;
	}

	// シーン終了時
	public override void Format()
	{
		dtFooter.listController.timeline.onDragWillStart -= timeline_onDragWillStart;
		dtFooter.listController.timeline.onDragFinished -= timeline_onDragFinished;

		// Unfinished tweens are completed, so their end state applies before the dictionary is
		// cleared.
		foreach ( Tweener tw in this._tweeners.Values ) {
			if ( tw != null ) {
				if ( !tw.isComplete ) {
					tw.Complete();
				}
			}
		}
		this._tweeners.Clear();

		// Clearing the flag also hides the clear shield if a poll was in flight.
		this.inTimelineUpdating = false;
		this.CloseTouchKeyboard();

		// Returns the received range to its empty sentinels, so the next load starts again from
		// -1.
		this._apiFirstGetSeqNumber = int.MaxValue;
		this._apiLastGetSeqNumber = -1;
		this.dtFooter.listController.timeline.Clear();
		base.Format();
	}

	/// <summary>
	/// Keyboard height, in UI units, that is tolerated before the view is pushed up.
	/// </summary>
	float _dtContentHeight = 450f;
	
	Transform _cachedTransform;

	void Update()
	{
		if (BaseScript.IsDestroiedObject(this)) {
			return;
		}
		// ポーリングタイマー
		if ( this.isCountTimer && _pollingTimer.CheckEnded() )
		{
			_pollingTimer.Stop();

			this.inTimelineUpdating = true;
			this.UpdateTimeline( true, timelineNewAvatarInsertSpeed, delegate(){
				this.inTimelineUpdating = false;
			} );
		}

		if (this.dtFooter.footerPosition == GameTimelineFotter.Position.Show)
		{
			// The keyboard height is converted from screen pixels to UI units, and the view is
			// raised by any excess over the content height. Example: a 600-pixel keyboard on an
			// 1136-pixel screen with manualHeight 1136 gives 600, so the view rises by 150.
			if ( TouchScreenKeyboard.visible )
			{
				Rect keyboardArea = TouchScreenKeyboard.area;
				float height = keyboardArea.height* _uiRoot.manualHeight / Screen.height;

				if ( height > _dtContentHeight)
				{
					_cachedTransform.localPosition = new Vector3( 0, height - _dtContentHeight, 0 );
				}
				else
				{
					_cachedTransform.localPosition = Vector3.zero;
				}
			}
			else
			{
				_cachedTransform.localPosition = Vector3.zero;
			}
		}
	}

	// 過去の履歴
	void UpdateListHistory()
	{
		// Loads entries older than the first received sequence number. It pauses polling and
		// restarts the timer, then waits for any in-flight poll. The loading indicator stays up
		// until the request settles.
		GameService svc = GameServiceGenerated.New();
		GameState state = svc.GetState();
		GameState.GameDetailData detail = state.selectedGame;
		if ( apiFirstGetSeqNumber < int.MaxValue ) {
			LoadingManager.Instance.DisplayLoading();
			isCountTimer = false;
			this.pollingTimer = state.pollingTimeInterval;
			StartCoroutine(
				CoWaitTimelineUpdating(
					delegate() {
						svc.DTHistory(detail.data.id, apiFirstGetSeqNumber, delegate() {

							// The old lower bound shows whether the response extended the range;
							// if it did not, the list is left as it is.
							long firstSeq = apiFirstGetSeqNumber;
							UpdateSeqNumber( detail.GetTimelineNewlyArrived() );

							UIPanel panel = this.dtFooter.listController.dragPanel;

							// The panel's position and clip range are saved and then restored
							// after the list is rebuilt from the new first sequence number, which
							// keeps the visible scroll position in place.
							if ( firstSeq != apiFirstGetSeqNumber && panel != null && panel.gameObject != null )
							{
								Vector3 localPosition = panel.transform.localPosition;
								Vector4 clipRange = panel.clipRange;

								List<TimelineListItem.TimelineListItemParam> timelinePlus = detail.GetTimelineHistory( apiFirstGetSeqNumber );
								SetParamTimelines( timelinePlus );
								this.dtFooter.listController.SetTimelines( timelinePlus, delegate() {
									panel.transform.localPosition = localPosition;
									panel.clipRange = clipRange;
									isCountTimer = true;
									LoadingManager.Instance.HideLoading();
								} );
							}
							else
							{
								LoadingManager.Instance.HideLoading();
								isCountTimer = true;
							}
						}, delegate(Metadata meta) {
							LoadingManager.Instance.HideLoading();
							// System errors skip the error dialog and resume polling at once.
							// Other errors resume polling only in HandleError's completion
							// callback.
							if ( meta.error.errorId != ErrorData.ErrorId.System )
							{
								SystemMessageManager.Instance.HandleError(meta, delegate() {
									isCountTimer = true;
								});
							}
							else
							{
								isCountTimer = true;
							}
						});
					}
				)
			);
		}
	}
	
	/// <summary>
	/// Fetches entries newer than the last received sequence number. With isAddTasks they are
	/// appended; otherwise they replace the list in reversed order and the list scrolls to the
	/// bottom. If the object is already destroyed, only the callback runs and no pause is added.
	/// </summary>
	void UpdateTimeline( bool isAddTasks, float avatarSpeed, System.Action callback = null)
	{
		if ( BaseScript.IsDestroiedObject( this ) ) {
			if ( callback != null )
				callback();

			return;
		}

		// 最新のシーケンスIDから、DTを取得する
		GameService service = GameServiceGenerated.New();
		GameState state = service.GetState();
		GameState.GameDetailData detail = state.selectedGame;
		
		isCountTimer = false;
		// The next interval is counted from this request, but Update cannot poll until the
		// response removes the pause.
		this.pollingTimer = state.pollingTimeInterval;
		service.DTUpdate(detail.data.id, apiLastGetSeqNumber, delegate() { 
			// The range is updated before the destroyed check, so the sequence numbers advance
			// even if the list is gone.
			UpdateSeqNumber( detail.GetTimelineNewlyArrived() );
			if ( !BaseScript.IsDestroiedObject( this ) ) {
				List<TimelineListItem.TimelineListItemParam> timelinePlus = detail.GetTimelineNewlyArrived();
				
				if ( isAddTasks ) {
					SetParamTimelines( timelinePlus );
					dtFooter.listController.AddTimelines( timelinePlus );
					isCountTimer = true;

					if ( callback != null )
						callback();
				} else {
					SetParamTimelines( timelinePlus );
					List<TimelineListItem.TimelineListItemParam> updatetimelinePlus = new List<TimelineListItem.TimelineListItemParam>( timelinePlus );
					updatetimelinePlus.Reverse();
					dtFooter.listController.SetTimelines( updatetimelinePlus, delegate() {
						dtFooter.listController.SetListBottom();
						isCountTimer = true;

						if ( callback != null )
							callback();
					} );
				}
			}
		}, delegate(Metadata meta) {
			// On failure the callback runs first, so a poll clears inTimelineUpdating at once,
			// while the pause lasts until any error dialog is handled.
			if ( callback != null )
				callback();

			if ( meta.error.errorId != ErrorData.ErrorId.System )
			{
				SystemMessageManager.Instance.HandleError(meta, delegate() {
					isCountTimer = true;
				});
			}
			else
			{
				isCountTimer = true;
			}
		});
	}

	/// <summary>
	/// Checks once per frame while a poll is in flight, then runs the callback. History loads and
	/// submissions use it so they do not overlap a poll.
	/// </summary>
	public IEnumerator CoWaitTimelineUpdating(System.Action callback)
	{
		while (inTimelineUpdating)
		{
			yield return 0;
		}
        
        if (callback != null) callback();
	}

	// 書き込み
	public void DTSubmit(GameActionType type, int id = 0, string text = "", System.Action<GameActionType> onSuccess = null)
	{
		// Posts an action with an optional id and text. The last received sequence number is
		// passed along, so the newly arrived entries in the reply can be appended. Polling is
		// paused first and resumes on success, or once the error has been handled.
		GameState.GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		isCountTimer = false;
		
		StartCoroutine(
			CoWaitTimelineUpdating(
				delegate() { 
					GameServiceGenerated.New().DTSubmit((int)type, id, text, apiLastGetSeqNumber, detail.gameId, delegate() { 
						List<TimelineListItem.TimelineListItemParam> list = detail.GetTimelineNewlyArrived();
						UpdateSeqNumber( list );
						SetParamTimelines( list );
						dtFooter.listController.AddTimelines( list );
						dtFooter.input.value = null;
						isCountTimer = true;

						if ( onSuccess != null )
							onSuccess( type );
					}, delegate(Metadata meta) {
						SystemMessageManager.Instance.HandleError(meta, delegate() {
							// A Message rejected with WithNgword keeps its text and reselects the
							// input; any other failure clears the input.
							if ( type == GameActionType.Message && meta.error.errorId == ErrorData.ErrorId.WithNgword )
							{
								dtFooter.input.Select();
							}
							else
							{
								dtFooter.input.value = null;
							}
							isCountTimer = true;
						});
					});
				}
			)
		);
	}

	// ハンドル
	/// <summary>
	/// Raises the end flick event.
	/// </summary>
	/// <param name="delta">Delta.</param>
	void OnEndFlick( Vector3 delta )
	{
        // Ignores the flick while inactive, during a drag or the drag that hid the layout, while
        // the footer is shown with the header hidden, while a sub scene is open, or while anything
        // is animating.
        if (gameObject.activeSelf)
        {
			Debug.Log("OnEndFlick");

			if (this.dtFooter.isDragging == true)
			{
				return;
			}

			if (this._startDrag == true)
			{
				return;
			}

			if (this.dtFooter.footerPosition == GameTimelineFotter.Position.Show && this._sceneRoot.gameHeader.headerPosition == GameHeaderPosition.Hide)
			{
				return;
			}

			if (this.IsOpenSubScene() == true)
			{
				return;
			}

			if ( this._sceneRoot.isAnimete() || this.dtFooter.isTweening() )
			{
				return;
			}
			
			// With the header at Show, a negative y delta restores the default layout. With the
			// header at Full and the footer shown, a positive y delta switches to the footer-only
			// layout.
			if (_sceneRoot.gameHeader.headerPosition == GameHeaderPosition.Show)
			{
				if ( delta.y < 0 )
				{
					ShowDefault();
				}
			}
			else if (_sceneRoot.gameHeader.headerPosition == GameHeaderPosition.Full)
			{
				if ( dtFooter.footerPosition == GameTimelineFotter.Position.Show && delta.y > 0 )
				{
					ShowDTFooter();
				}
			}
		}
	}
	/// <summary>
	/// Set when a drag hides the header and footer, and cleared when that drag finishes, so the
	/// flick that ends it is ignored.
	/// </summary>
	bool _startDrag = false;

	private void timeline_onDragWillStart()
	{
		this.dtFooter.OnDragWillStart();
		// The drag hides the header and footer, and shows the to-top button, only if something is
		// still visible.
		if (this.dtFooter.footerPosition != GameTimelineFotter.Position.Hide ||
			this._sceneRoot.gameHeader.headerPosition != GameHeaderPosition.Hide)
		{
			_sceneRoot.gameHeader.headerPosition = GameHeaderPosition.Hide;
			dtFooter.footerPosition = GameTimelineFotter.Position.Hide;
			_toTopButton.position = DTToTopButton.Position.Show;

			_startDrag = true;
		}
	}
	private void timeline_onDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		// Acts only when the drag ran with everything hidden; _startDrag is cleared in every case.
		if (this.dtFooter.footerPosition == GameTimelineFotter.Position.Hide && _sceneRoot.gameHeader.headerPosition == GameHeaderPosition.Hide)
		{
			this.dtFooter.OnDragFinished(verticalScrollValue, horizontalScrollValue);

			if (this.IsOpenSubScene() == true)
			{
				return;
			}
			// リストのスクロールバーが末端の場合
			Debug.Log("[" + Time.time + "]ScrollBarValue:" + this.dtFooter.listController.scrollBar.value + " TweenCount:" + this.dtFooter.tweeners.Count);
			// Only when no footer tweens are running. A scrollbar value of 1 restores the default
			// layout if the list overflows the panel, and loads history otherwise; a value of 0
			// does the reverse.
			if (this.dtFooter.tweeners.Count <= 0)
			{
				if (this.dtFooter.listController.scrollBar.value >= 1f)
				{
					Debug.Log("ShowDefault");
					if (true == this.dtFooter.listController.timeline.IsOverPanel())
					{
						this.ShowDefault();
					}
					else
					{
						this.UpdateListHistory();
					}
				}
				else if (this.dtFooter.listController.scrollBar.value <= 0f)
				{
					Debug.Log("GetHistory");
					if (true == this.dtFooter.listController.timeline.IsOverPanel())
					{
						this.UpdateListHistory();
					}
					else
					{
						this.ShowDefault();
					}
				}
			}
		}

		_startDrag = false;
	}

	/// <summary>
	/// Parの更新
	/// </summary>
	/// <param name="list"></param>
	void SetParamTimelines( List<TimelineListItem.TimelineListItemParam> list )
	{
		// For avatar entries without animation data, looks up the avatar by sender id and hooks
		// the face-icon tap. The face atlas is set only when an avatar is found. The explicit
		// casts require avatar entries to carry GameTimelineLargeData and AvatarParam.
		foreach ( TimelineListItem.TimelineListItemParam param in list )
		{
			if ( param.speaker == TimelineListItem.Speaker.Avatar )
			{
				GameTimelineLargeData gameTimelineLargeData = (GameTimelineLargeData)param.val;
				TimelineListItem.AvatarParam avatarParam = (TimelineListItem.AvatarParam)param.characterParam;

				if ( avatarParam.animationData == null && gameTimelineLargeData != null)
				{
					avatarParam.animationData = this._sceneRoot.GetAvatar(gameTimelineLargeData.GetSenderId());
					avatarParam.faceAtlas = avatarParam.animationData !=  null ? this._sceneRoot.avatarFaceAtlas : null;
					avatarParam.onClickFaceIcon = OnClickFaceIcon;
				}
			}
		}
	}
	
	/// <summary>
	/// フェイスアイコンをタップしたらプロフィールに飛ぶ
	/// </summary>
	/// <param name="parm"></param>
	void OnClickFaceIcon( TimelineListItem.TimelineListItemParam parm )
	{
		// Opens a profile dialog only for avatar entries with a positive sender id; a null entry
		// is ignored.
		if(parm != null)
		{
			if(parm.speaker == TimelineListItem.Speaker.Avatar && parm.characterParam.senderId > 0)
			{
				SceneManager sceneManager = SceneManager.Instance;
				long senderId = parm.characterParam.senderId;
				sceneManager.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0, senderId, ProfileDialogWindow.ProfileDialogButtonSet.Default, null, null, null, null, null, null, 0), false);
			}
		}
	}
	
	public void ShowDefault()
	{
		_sceneRoot.gameHeader.headerPosition = GameHeaderPosition.Full;
		dtFooter.footerPosition = GameTimelineFotter.Position.Show;
		_toTopButton.position = DTToTopButton.Position.Hide;
	}
	
	// ヘッダー非表示
	// フッターのみ表示。
	public void ShowDTFooter()
	{
		_sceneRoot.gameHeader.headerPosition = GameHeaderPosition.Show;
		dtFooter.footerPosition = GameTimelineFotter.Position.Full;
		_toTopButton.position = DTToTopButton.Position.Hide;
	}

	// 通常の表示に戻す
	void OnToTopClick()
	{
		this.ShowDefault();
	}

	void OnClickArrow()
	{
		// Taps made while the scene or footer is animating are ignored.
		if (_sceneRoot.isAnimete() || dtFooter.isTweening())
		{
			return;
		}
		
		if (this.dtFooter.footerPosition == GameTimelineFotter.Position.Show)
		{
			this.ShowDefault();
		}
		else if (this.dtFooter.footerPosition == GameTimelineFotter.Position.Show)
		{
			this.ShowDTFooter();
		}
	}

	/// <summary>
	/// タッチキーボードを閉じる
	/// </summary>
	public void CloseTouchKeyboard()
	{
		if (this._inputCustom != null)
		{
			this._inputCustom.Deselect();
		}
	}

	public bool IsOpenSubScene()
	{
		// A waiting-inning scene counts as soon as it exists, but a progress scene counts only
		// when it is active.
		GameWaitingInningScene waitingInningScene = SceneManager.Instance.GetScene<GameWaitingInningScene>();		
		if (waitingInningScene != null)
		{
			return true;
		}
		
		GameProgressScene progressScene = SceneManager.Instance.GetActiveScene<GameProgressScene>();
		if (progressScene != null)
		{
			return true;
		}
		
		return false;
	}

}
