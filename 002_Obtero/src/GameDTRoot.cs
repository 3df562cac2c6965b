using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// The timeline of a game in the game main scene: it keeps the range of timeline entries loaded
/// (by sequence number), polls the server for new ones while nothing holds the timer, hands them
/// to the footer's list (each avatar entry with the sender's avatar and face), and sends what the
/// player writes. isCountTimer counts holders: the timer runs only while none holds it.
/// </summary>
public class GameDTRoot : GameMainViewBase
{
	[SerializeField] private DTFooter _dtFooter;
	[SerializeField] private UIInputCustom _inputCustom;

	public DTFooter dtFooter { get { return _dtFooter; } }

	public Button backButton { get; set; }

	/// <summary>Called when tutorial play starts on the timeline.</summary>
	public Action onStartTutorialPlay { get; set; }

	public static float timelineLogAvatarInsertSpeed = 0.1f;
	public static float timelineNewAvatarInsertSpeed = 0.3f;

	int _timerCounter = 0;
	public bool isCountTimer
	{
		get { return _timerCounter == 0; }
		// true releases one hold, false adds one; every false wants its true.
		set
		{
			if (value)
				_timerCounter--;
			else
				_timerCounter++;
		}
	}

	bool _inTimelineUpdating = false;
	bool inTimelineUpdating
	{
		get { return _inTimelineUpdating; }
		// The shield follows actual changes only.
		set
		{
			if (_inTimelineUpdating != value)
			{
				_inTimelineUpdating = value;
				if (_inTimelineUpdating)
				{
					ShieldManager.Instance.DisplayClearShield(null);
				}
				else
				{
					ShieldManager.Instance.HideClearShield(null);
				}
			}
		}
	}

	RealtimeIntervalTimer _pollingTimer = new RealtimeIntervalTimer();
	public float pollingTimer
	{
		set { _pollingTimer.Start(value); }
	}

	/// <summary>int.MaxValue: nothing loaded yet.</summary>
	long _apiFirstGetSeqNumber = int.MaxValue;
	/// <summary>-1: nothing received, so the first update asks for everything.</summary>
	long _apiLastGetSeqNumber = -1;
	public long apiFirstGetSeqNumber { get { return _apiFirstGetSeqNumber; } }
	public long apiLastGetSeqNumber { get { return _apiLastGetSeqNumber; } }

	/// <summary>While the game's progress is shown over the timeline, nothing else may start.</summary>
	public bool inGameProgress
	{
		get { return SceneManager.Instance.GetActiveScene<GameProgressScene>() != null; }
	}

	/// <summary>Widens the loaded range to the entries given.</summary>
	public void UpdateSeqNumber(List<TimelineListItem.TimelineListItemParam> newTimeline)
	{
		foreach (var info in newTimeline)
		{
			if (_apiLastGetSeqNumber < info.seqNumber)
			{
				_apiLastGetSeqNumber = info.seqNumber;
			}
			if (info.seqNumber < _apiFirstGetSeqNumber)
			{
				_apiFirstGetSeqNumber = info.seqNumber;
			}
		}
	}

	public override void Initialize(GameMainScene scene, Action onComplete)
	{
		base.Initialize(scene, null);
		// Holds the timer until Startup has loaded the timeline.
		isCountTimer = false;
		inTimelineUpdating = false;
		_dtFooter.ListHide(0f);
		if (onComplete != null)
		{
			onComplete();
		}
	}

	public override void Startup(Action onComplete)
	{
		StartCoroutine(CoStartup(onComplete));
	}

	IEnumerator CoStartup(Action onComplete)
	{
		yield return 0;
		yield return _dtFooter.Setup(mainScene.avatarFaceAtlas, null);

		while (mainScene.isAnimete() || _dtFooter.isTweening())
		{
			yield return 0;
		}
		_dtFooter.ListShow(0.2f);

		// The log is loaded at once; polling starts when its entries are in the list.
		UpdateTimeline(false, timelineLogAvatarInsertSpeed, () =>
		{
			isCountTimer = true;
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	public void Hide()
	{
		_dtFooter.footerPosition = DTFooterPosition.Hide;
	}

	public override void Format()
	{
		inTimelineUpdating = false;
		CloseTouchKeyboard();
		_apiFirstGetSeqNumber = int.MaxValue;
		_apiLastGetSeqNumber = -1;
		_timerCounter = 0;
		_pollingTimer.Stop();
		base.Format();
	}

	void Update()
	{
		if (BaseScript.IsDestroiedObject(this))
		{
			return;
		}
		if (isCountTimer && _pollingTimer.CheckEnded())
		{
			_pollingTimer.Stop();
			inTimelineUpdating = true;
			UpdateTimeline(true, timelineNewAvatarInsertSpeed, () => { inTimelineUpdating = false; });
		}
	}

	/// <summary>Asks for what came after the newest entry and adds it to the list (or, at first, sets the list to it).</summary>
	void UpdateTimeline(bool isAddTasks, float avatarSpeed, Action callback = null)
	{
		if (BaseScript.IsDestroiedObject(this))
		{
			if (callback != null)
				callback();
			return;
		}

		GameService service = GameServiceGenerated.New();
		GameState state = service.GetState();
		GameState.GameDetailData detail = state.selectedGame;

		isCountTimer = false;
		pollingTimer = state.pollingTimeInterval;
		service.DTUpdate(detail.data.id, _apiLastGetSeqNumber, () =>
		{
			List<TimelineListItem.TimelineListItemParam> timelinePlus = detail.GetTimelineNewlyArrived();
			UpdateSeqNumber(timelinePlus);
			if (BaseScript.IsDestroiedObject(this))
			{
				return;
			}
			SetParamTimelines(timelinePlus);
			if (isAddTasks)
			{
				_dtFooter.listController.AddTimelines(timelinePlus, true);
				isCountTimer = true;
				if (callback != null)
					callback();
			}
			else
			{
				var reversed = new List<TimelineListItem.TimelineListItemParam>(timelinePlus);
				reversed.Reverse();
				_dtFooter.listController.SetTimelines(reversed, () =>
				{
					_dtFooter.listController.SetListBottom();
					isCountTimer = true;
					if (callback != null)
						callback();
				});
			}
		}, meta =>
		{
			if (callback != null)
				callback();
			if (meta.error.errorId != ErrorData.ErrorId.System)
			{
				SystemMessageManager.Instance.HandleError(meta, () => { isCountTimer = true; });
			}
			else
			{
				isCountTimer = true;
			}
		});
	}

	/// <summary>Adds the given entries to the list as new ones.</summary>
	public void AddNewlyArrivedTimelineTasks(List<TimelineListItem.TimelineListItemParam> newlyArrived)
	{
		UpdateSeqNumber(newlyArrived);
		SetParamTimelines(newlyArrived);
		_dtFooter.listController.AddTimelines(newlyArrived, true);
	}

	/// <summary>
	/// Fetches what has come and adds all of it to the list; the callback gets what is left to show
	/// (nothing).
	/// </summary>
	public void AddNewlyArrivedTimelineTasks(Action<List<TimelineListItem.TimelineListItemParam>> callback)
	{
		AddNewlyArrivedTimelineTasks(long.MaxValue, callback);
	}

	/// <summary>
	/// Fetches what has come, adds the entries up to the given sequence number to the list, and hands
	/// the later ones to the callback, which shows them itself (after an effect of its own).
	/// </summary>
	public void AddNewlyArrivedTimelineTasks(long seqNumber, Action<List<TimelineListItem.TimelineListItemParam>> callback)
	{
		GameService service = GameServiceGenerated.New();
		GameState.GameDetailData detail = service.GetState().selectedGame;
		service.DTUpdate(detail.data.id, _apiLastGetSeqNumber, () =>
		{
			List<TimelineListItem.TimelineListItemParam> newlyArrived = detail.GetTimelineNewlyArrived();
			var before = new List<TimelineListItem.TimelineListItemParam>();
			var remain = new List<TimelineListItem.TimelineListItemParam>();
			foreach (var param in newlyArrived)
			{
				(param.seqNumber <= seqNumber ? before : remain).Add(param);
			}
			UpdateSeqNumber(newlyArrived);
			if (!BaseScript.IsDestroiedObject(this))
			{
				SetParamTimelines(newlyArrived);
				_dtFooter.listController.AddTimelines(before, true);
			}
			if (callback != null)
			{
				callback(remain);
			}
		}, meta =>
		{
			SystemMessageManager.Instance.HandleError(meta, () =>
			{
				if (callback != null)
				{
					callback(new List<TimelineListItem.TimelineListItemParam>());
				}
			});
		});
	}

	/// <summary>Runs the callback once no poll is under way.</summary>
	public IEnumerator WaitTimelineUpdating(Action callback)
	{
		while (inTimelineUpdating)
		{
			yield return 0;
		}
		if (callback != null)
			callback();
	}

	/// <summary>Sends what the player writes (a message, stamp, ...) and adds what came back to the list.</summary>
	public void DTSubmit(GameActionType type, int id = 0, string text = "", Action<GameActionType> onSuccess = null)
	{
		GameState.GameDetailData detail = GameServiceGenerated.New().GetState().selectedGame;
		isCountTimer = false;
		StartCoroutine(WaitTimelineUpdating(() =>
		{
			GameServiceGenerated.New().DTSubmit((int)type, id, text, _apiLastGetSeqNumber, detail.gameId, () =>
			{
				List<TimelineListItem.TimelineListItemParam> list = detail.GetTimelineNewlyArrived();
				AddNewlyArrivedTimelineTasks(list);
				_dtFooter.input.value = null;
				isCountTimer = true;
				if (onSuccess != null)
					onSuccess(type);
			}, meta =>
			{
				SystemMessageManager.Instance.HandleError(meta, () =>
				{
					if (type == GameActionType.Message && meta.error.errorId == ErrorData.ErrorId.WithNgword)
					{
						_dtFooter.input.Select();
					}
					else
					{
						_dtFooter.input.value = null;
					}
					isCountTimer = true;
				});
			});
		}));
	}

	/// <summary>Gives each avatar entry the sender's avatar and face.</summary>
	void SetParamTimelines(List<TimelineListItem.TimelineListItemParam> list)
	{
		foreach (TimelineListItem.TimelineListItemParam param in list)
		{
			if (param.speaker == TimelineListItem.Speaker.Avatar)
			{
				GameTimelineLargeData gameTimelineLargeData = param.val as GameTimelineLargeData;
				TimelineListItem.AvatarParam avatarParam = (TimelineListItem.AvatarParam)param.characterParam;
				if (avatarParam.animationData == null && gameTimelineLargeData != null)
				{
					PlayerAvatarAnimation avatar = mainScene.GetAvatar(gameTimelineLargeData.GetSenderId());
					avatarParam.animationData = avatar != null ? avatar.data : null;
					avatarParam.faceAtlas = avatarParam.animationData != null ? mainScene.avatarFaceAtlas : null;
				}
			}
		}
	}

	public void CloseTouchKeyboard()
	{
		if (_inputCustom != null)
		{
			_inputCustom.Deselect();
		}
	}

	public bool IsOpenSubScene()
	{
		return SceneManager.Instance.GetScene<GameWaitingInningScene>() != null
			|| SceneManager.Instance.GetActiveScene<GameProgressScene>() != null;
	}

	/// <summary>Closes what is open over the timeline (waiting for the inning, the game's progress).</summary>
	public void RemoveAllSubScene()
	{
		if (SceneManager.Instance.GetScene<GameWaitingInningScene>() != null)
		{
			SceneManager.Instance.RemoveScene<GameWaitingInningScene>();
		}
		if (SceneManager.Instance.GetScene<GameProgressScene>() != null)
		{
			SceneManager.Instance.RemoveScene<GameProgressScene>();
		}
	}

	/// <summary>Back closes what is open over the timeline first, then leaves the game.</summary>
	public void OnBackButtonClick()
	{
		if (mainScene == null || mainScene.isAnimete() || _dtFooter.isTweening())
		{
			return;
		}
		if (IsOpenSubScene())
		{
			RemoveAllSubScene();
			return;
		}
		SceneManager.Instance.BackScene();
	}

	/// <summary>Shows the help on the wave.</summary>
	public void OnDTClickAboutWave()
	{
		SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutWave, true);
	}
}
