/*
 * Shows the outcome of one game's yell battle: a yell panel with both sides' counts, a scoreboard,
 * a win, lose or draw badge and a scrolling timeline of yell messages. InitAsync takes the game
 * detail from the scene parameter or else from the selected game in the game state, lays out the
 * empty screen and shows a wait panel. StartScene then runs a fixed chain: register player avatars
 * and render their faces, fetch the first page of timeline items, wait until the list has no
 * pending tasks, then reveal the counts and badge. Drag handlers switch the timeline between its
 * Show and Full layouts and fetch more items. Init subscribes those handlers and shortens
 * scoreboard animation, and Format undoes both.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using Obtero;
using Obtero.Models.Data.Response;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;


public class GameYellBattleResultScene : SceneRoot
{
	/// <summary>
	/// Page size for each timeline request. The offset is the number of items already held, so
	/// after two pages the third request asks for 20 items from offset 40.
	/// </summary>
	public readonly int oneTimeShowTimelineNum = 20;
	public readonly float TimelinePopupSpeed;
	[SerializeField]
	private TimelineListController _timelineListController;
	[SerializeField]
	private YellBattlePanel _yellBattlePanel;
	[SerializeField]
	private Scoreboard _scoreboard;
	[SerializeField]
	private UISprite _backgroundSprite;
	[SerializeField]
	private GameObject _loadingObject;
	[SerializeField]
	private GameObject _winObject;
	[SerializeField]
	private GameObject _loseObject;
	[SerializeField]
	private GameObject _drawObject;
	[SerializeField]
	private GameMainContent _footer;
	[SerializeField]
	private Transform _timelineRoot;
	[SerializeField]
	private DTToTopButton _toTopButton;

	/// <summary>
	/// Seconds taken by the footer and timeline root tweens when the timeline layout changes.
	/// </summary>
	private readonly float _positonChangeDuration = 0.2f;

	private UIAtlas _avatarFaceAtlas;
	/// <summary>
	/// Maps player id to avatar data. CoLoadAvatars fills it and GetAvatar reads it when timeline
	/// items are given faces.
	/// </summary>
	private Dictionary<long, PlayerAvatarAnimationData> _avatarDictionary = new Dictionary<long, PlayerAvatarAnimationData>();

	private GameState.GameDetailData _gameDetailData;
	/// <summary>
	/// Every timeline item fetched so far, in arrival order. Its Count is the offset for the next
	/// page request.
	/// </summary>
	public List<TimelineListItem.TimelineListItemParam> _yellTimelines = new List<TimelineListItem.TimelineListItemParam>();

	/// <summary>
	/// Current timeline layout. Assign through the timelineView property so that the footer and
	/// timeline tween to match it.
	/// </summary>
	private YellTimelineView _timelineView = YellTimelineView.Show;

	public GameYellBattleResultScene() : base()
	{
	}

	public delegate void CallBack();

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.OnlyBack;
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}


	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	public override string GetHeader()
	{
		return Localization.instance.Get("header_yell_battle_result");
	}
	protected override SceneRoot.FooterParam GetFooterParam()
	{
		return new SceneRoot.FooterParam(CommonScene.FooterType.Empty, false, new object[0]);
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// as the scene file wired
		WireTaps(new GameObject[] { _toTopButton.button.gameObject }, new string[] { "OnToTopClick" });
		_avatarDictionary = new Dictionary<long, PlayerAvatarAnimationData>();
	}

	public override void Init()
	{
		// Empties both the fetched items and the visible list, so a scene that is entered again
		// starts paging from offset 0.
		_yellTimelines.Clear();
		_timelineListController.timeline.Clear();
		_timelineListController.SetListBottom();

		// Format removes these same handlers, so each Init must be paired with a Format to avoid
		// handling a drag twice.
		_timelineListController.timeline.onDragWillStart += timeline_onDragWillStart;
		_timelineListController.timeline.onDragFinished += timeline_onDragFinished;

		// Shortens scoreboard text animation while this scene is open. Format restores the
		// default.
		ScoreboardTextPart.updateDuration = 0.1f;

		base.Init();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// Any other parameter type is ignored, and InitAsync then falls back to the selected game
		// in the game state.
		if (sceneParam is GameState.GameDetailData)
		{
			_gameDetailData = (GameState.GameDetailData)sceneParam;
		}
	}

	public override void InitAsync(Action onComplete)
	{
		if (_gameDetailData == null)
		{
			GameState state = GameServiceGenerated.New().GetState();
			_gameDetailData = state.selectedGame;

			if (_gameDetailData == null)
			{
				Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
					Localization.instance.Get("game_start_error_detail_not_found_title"),
					Localization.instance.Get("game_start_error_detail_not_found_message"),
					SystemMessageManager.DialogButtonType.Ok,
					() =>
					{
						Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
					});

				// Completes loading even without data. StartScene then returns early, and the
				// dialog's button leads to MyPageScene.
				base.InitAsync(onComplete);
				return;
			}
		}

		// All three outcome badges start hidden. StartScene turns on exactly one of them, once
		// loading has finished.
		_winObject.SetActive(false);
		_loseObject.SetActive(false);
		_drawObject.SetActive(false);

		// Sets the field rather than the property so that no tweens run. The height and positions
		// below are applied at once instead.
		_timelineView = YellTimelineView.Show;

		_toTopButton.position = DTToTopButton.Position.Hide;
		_timelineListController.ChangeHeight (YellTimelineViewExt.TimelineHeight (_timelineView));
		_timelineListController.SetListBottom ();
		_timelineRoot.localPosition = YellTimelineViewExt.TimelinePosition (_timelineView);
		_footer.transform.localPosition = YellTimelineViewExt.FooterPosition(_timelineView);
		// Keeps the list invisible until one second after the outcome is shown.
		_timelineListController.dragPanel.alpha = 0;

		// The viewer's own side is taken from the identity inning type and the opponent from its
		// reverse, so the own team always goes first on the yell panel.
		GameInningType attackType = _gameDetailData.identityGameInningType;
		GameInningType defenseType = _gameDetailData.identityGameInningType.Reverse();

		_yellBattlePanel.SetTeamData(_gameDetailData.GetTeamName(attackType), _gameDetailData.GetTeamName(defenseType));
		_yellBattlePanel.UpdateYellBattle(0, 0);

		GameScoreboardSetUp(_gameDetailData);

		// Blocks input and dims the background until StartScene's chain hides the panel again.
		ShowWaitPanel();

		base.InitAsync(onComplete);
	}

	public override void StartScene()
	{
		base.StartScene();

		if (_gameDetailData == null)
		{
			return;
		}

		GameInningType attackType = _gameDetailData.identityGameInningType;
		GameInningType defenseType = _gameDetailData.identityGameInningType.Reverse();

		// Avatars must be in the dictionary before UpdateTimeline runs, because SetParamTimelines
		// looks up each sender's face there.
		StartCoroutine(CoLoadAvatars(_gameDetailData.GetMember(attackType), _gameDetailData.GetMember(defenseType), () =>
		{
			UpdateTimeline(() =>
			{
				// Waits for the list to finish adding items, so the counts and badge appear over a
				// filled timeline.
				StartCoroutine(CoWaitAddTimelines(() =>
				{
					HideWaitPanel();

					int identifyYellCount = _gameDetailData.identityYellCount;
					int enemyYellCount    = _gameDetailData.enemyYellCount;

					_yellBattlePanel.UpdateYellBattle(identifyYellCount, enemyYellCount);
					// For example, 12 against 9 shows win, 9 against 12 shows lose, and 9 against
					// 9 shows draw.
					if (identifyYellCount > enemyYellCount)
					{
						_winObject.SetActive(true);
					}
					else if(identifyYellCount < enemyYellCount)
					{
						_loseObject.SetActive(true);
					}
					else
					{
						_drawObject.SetActive(true);
					}

					StartCoroutine(CoWaitForSeconds(1, () =>
					{
						_timelineListController.dragPanel.alpha = 1;
					}));
				}));

			}, () =>
			{
				// On a failed fetch only the wait panel is hidden. The counts stay 0-0, no badge
				// appears and the list stays at alpha 0.
				HideWaitPanel();
			});
		}));
	}

	public override void Format()
	{
		_timelineListController.timeline.onDragWillStart -= timeline_onDragWillStart;
		_timelineListController.timeline.onDragFinished -= timeline_onDragFinished;

		ScoreboardTextPart.updateDuration = ScoreboardTextPart.defaultUpdateDuration;

		base.Format();
	}

	private IEnumerator CoWaitForSeconds(float seconds, CallBack callback)
	{
		yield return new WaitForSeconds(seconds);

		if (callback != null)
		{
			callback();
		}
	}

	private IEnumerator CoWaitAddTimelines(CallBack callback)
	{
		// Checks the list's pending task count once per frame, at the end of the frame, until it
		// reaches zero.
		while (_timelineListController.timelineTasksCount > 0)
		{
			yield return new WaitForEndOfFrame();
		}

		if (callback != null)
		{
			callback();
		}
	}

	private void ShowWaitPanel()
	{
		Singleton<ShieldManager>.Instance.clearShield.Display(null);
		_loadingObject.SetActive(true);
		// The background is at 0.4 while waiting and 0.1 after HideWaitPanel.
		_backgroundSprite.alpha = 0.4f;
	}

	private void HideWaitPanel()
	{
		_backgroundSprite.alpha = 0.1f;
		_loadingObject.SetActive(false);
		Singleton<ShieldManager>.Instance.clearShield.Hide();
	}

	private void GameScoreboardSetUp(GameState.GameDetailData detail)
	{
		// Names are set by the fixed BattingFirst and FieldFirst sides, unlike the yell panel,
		// which orders the teams by the viewer's side.
		_scoreboard.Reset();

		_scoreboard.SetName(Obtero.Const.GameInningType.BattingFirst, detail.GetTeamShortName(Obtero.Const.GameInningType.BattingFirst));
		_scoreboard.SetName(Obtero.Const.GameInningType.FieldFirst, detail.GetTeamShortName(Obtero.Const.GameInningType.FieldFirst));

		// Fills the innings played up to the current inning, then the hit and error counts.
		_scoreboard.SetupPlayedData(detail, detail.data.currentInning);
		_scoreboard.SetupPlayedDataHitAndErrorCount(detail, detail.data.currentInning);
	}

	// おうえん超スレッドデータの初期データはここで生成し、更新はTimelineControllerで動的に追加する
	public void UpdateTimeline(CallBack onSuccess = null, CallBack onFailure = null)
	{
		GameService gameService = GameServiceGenerated.New();

		// Requests the next page, starting at the current item count. On success the items get
		// faces, are kept and are appended, and then onSuccess runs. On failure onFailure runs
		// before the error is handled.
		gameService.GameYellDTHistory(_gameDetailData, _yellTimelines.Count, oneTimeShowTimelineNum, (List<TimelineListItem.TimelineListItemParam> gameTimelines) =>
		{
			// Faces must be attached before the items reach the list controller, so that the items
			// already carry them when they are added.
			SetParamTimelines (gameTimelines);
			_yellTimelines.AddRange(gameTimelines); // リストの内容を登録しておく（スクロールが一番上にいってリロードしてもこちらの参照でも削除されないのでアバターの画像が消えない為）
			_timelineListController.AddLastTimelines(gameTimelines);


			if (onSuccess != null)
			{
				onSuccess();
			}

		}, (Metadata meta) =>
		{
			if (onFailure != null)
			{
				onFailure();
			}

			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}

	void SetParamTimelines (List<TimelineListItem.TimelineListItemParam> list)
	{
		// 事前に取得したアバターをセットする
		foreach (TimelineListItem.TimelineListItemParam v in list) {
			// Only avatar speakers are changed. Their value is read as GameTimelineLargeData and
			// their character parameter as AvatarParam.
			if (v.speaker == TimelineListItem.Speaker.Avatar) {
				GameTimelineLargeData data = (GameTimelineLargeData)v.val;
				TimelineListItem.AvatarParam avatarParam = (TimelineListItem.AvatarParam)v.characterParam;
				avatarParam.onClickFaceIcon = OnClickFaceIcon;

				// Faces are attached only once. GetAvatar returns null when a
				// sender was not in either team's member list.
				if (avatarParam.animationData == null && data != null) {
					avatarParam.animationData = GetAvatar (data.senderId.Value);
					// The face atlas is attached only when a face was found, so an item without
					// avatar data gets no atlas either.
					avatarParam.faceAtlas = avatarParam.animationData != null ? _avatarFaceAtlas : null;
				}
			}
		}
	}

	// タイムラインの長さでタイムラインのスクロールエリアを制御するので
	// 全画面表示するフラグでタイムラインの長さを調整
	private void timeline_onDragWillStart()
	{
		// While the view is Show, a drag switches it to Full; the view goes back to Show
		// elsewhere.
		if (timelineView == YellTimelineView.Show)
		{
			timelineView = YellTimelineView.Full;
			_toTopButton.position = DTToTopButton.Position.Show;
		}
	}

	/// <summary>
	/// タイムラインのスクロールが終わったとき
	/// </summary>
	/// <param name="verticalScrollValue">Vertical value</param>
	/// <param name="horizontalScrollValue">Horizontal value.</param>
	private void timeline_onDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		// Ignores the end of a drag while any footer tween is still running.
		if (_footer.tweeners.Count <= 0)
		{
			// At scroll value 0 the next page is fetched. At 1 the layout returns to Show and the
			// to-top button hides. Any value in between changes nothing.
			if (_timelineListController.scrollBar.value <= 0)
			{
				UpdateTimeline();
			}	
			else if (_timelineListController.scrollBar.value >= 1)
			{
				timelineView = YellTimelineView.Show;

				_toTopButton.position = DTToTopButton.Position.Hide;
			}
		}
	}

	public void CompleteTweeners()
	{
		_footer.CompleteTweeners();
	}

	/// <summary>
	/// フッターに付けられたGameMainContetコンポーネントに紐づいたTweenerを操作する
	/// </summary>
	/// <param name="duration">Duration.</param>
	/// <param name="targetPosition">Target position.</param>
	/// <param name="onComplete">On complete.</param>
	/// <param name="easeType">Ease type.</param>
	public void TweenToPosition(float duration, Vector3 targetPosition, Action onComplete, EaseType easeType = EaseType.EaseInOutSine)
	{
		_footer.TweenTo("localPosition", _footer.transform, duration, targetPosition, onComplete, easeType);
	}
	public void TweenToPosition(Transform target, float duration, Vector3 targetPosition, Action onComplete, EaseType easeType = EaseType.EaseInOutSine)
	{
		_footer.TweenTo("localPosition", target, duration, targetPosition, onComplete, easeType);
	}

	/// <summary>
	/// タイムラインの見た目と位置を制御するプロパティ
	/// セットした値に応じて見た目とタイムライン自体を動かすのを切り替える
	/// </summary>
	/// <value>The timeline view.</value>
	public YellTimelineView timelineView
	{
		get
		{
			return _timelineView;
		}
		set
		{
			// Assigning the current value does nothing, so repeated drags do not restart the
			// tweens.
			if (_timelineView != value)
			{
				_timelineView = value;

				// 始点
				TweenToPosition(_positonChangeDuration, YellTimelineViewExt.FooterPosition(_timelineView), null);
				TweenToPosition(_timelineRoot, _positonChangeDuration, YellTimelineViewExt.TimelinePosition(_timelineView), null);
				_timelineListController.ChangeHeight (YellTimelineViewExt.TimelineHeight (_timelineView));
				_timelineListController.SetListBottom ();
			}
		}
	}

	private void OnClickFaceIcon(TimelineListItem.TimelineListItemParam parm)
	{
		// Only avatar items with a positive sender id open a profile.
		if (parm != null && parm.speaker == TimelineListItem.Speaker.Avatar && parm.characterParam.senderId > 0) {
			SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
			long playerId = parm.characterParam.senderId;
			
			// Adds the profile dialog on top of this scene rather than replacing it.
			sceneManager.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0, playerId));
		}
	}

	/// <summary>
	/// もう一度リロードするボタンを推したとき
	/// </summary>
	private void OnToTopClick()
	{
		// Has the same effect as a drag that finishes at scroll value 1.
		timelineView = YellTimelineView.Show;

		_toTopButton.position = DTToTopButton.Position.Hide;
	}

	public PlayerAvatarAnimationData GetAvatar(long id)
	{
		// This returns null for ids not added by CoLoadAvatars.
		PlayerAvatarAnimationData data;
		return _avatarDictionary.TryGetValue(id, out data) ? data : null;
	}

	public Dictionary<long, PlayerAvatarAnimationData> GetAvatarDictinary()
	{
		return _avatarDictionary;
	}

	// プレイガイドにある選手のすべてのアバターを取得する
	IEnumerator CoLoadAvatars(List<GamePlayerData> myTeam, List<GamePlayerData> enemyTeam, Action onComplete)
	{
		// Waits one frame before touching the dictionary.
		yield return 0;

		// Cleared so that each run rebuilds it. If an id appears in both teams, the enemy entry
		// wins in the dictionary, but both entries go into allPlayer.
		_avatarDictionary.Clear();

		List<PlayerAvatarAnimationData> allPlayer = new List<PlayerAvatarAnimationData>();
		if (myTeam != null) {
			foreach (GamePlayerData v in myTeam) {
				_avatarDictionary[v.playerId] = v.playerAvatarAnimationData;
				allPlayer.Add(v.playerAvatarAnimationData);
				// Yields one frame per player to spread the work over several frames.
				yield return 0;
			}
		}

		if (enemyTeam != null) {
			foreach (GamePlayerData v in enemyTeam) {
				_avatarDictionary[v.playerId] = v.playerAvatarAnimationData;
				allPlayer.Add(v.playerAvatarAnimationData);
				yield return 0;
			}
		}

		// Stays null until the render callback delivers the atlas. onComplete runs only from that
		// callback.
		_avatarFaceAtlas = null;
		Singleton<RenderManager>.Instance.RenderAvatarFaces ((UIAtlas atlas) => {
			_avatarFaceAtlas = atlas;

			if (onComplete != null)
			{
				onComplete();
			}
		}, allPlayer);
	}
}
