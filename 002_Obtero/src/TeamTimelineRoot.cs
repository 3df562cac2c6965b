/*
 * Coordinates the team timeline: it fetches entries through TeamTimelineService, feeds them to the
 * footer's list controller, and posts messages and stamps under a cool-down. Awake wires the
 * to-top button, Initialize links the footer, and Startup sets up and shows the footer and then
 * loads the timeline. Init and Format add and remove the list's drag handlers. The lowest and
 * highest sequence numbers seen bound the requests for older history and for newer entries. After
 * each server reply, a new-team flag makes the scene reload team data instead of updating the
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class TeamTimelineRoot : GameMainContent
{
	[SerializeField]
	private TeamTimelineFooter _dtFooter;
	[SerializeField]
	protected TeamBoardScene _sceneRoot;

	[SerializeField]
	private DTToTopButton _toTopButton;

	public DTToTopButton toTopButton { get { return _toTopButton; } }

	/// <summary>
	/// Sentinels: int.MaxValue and -1 lose to any real number, so the first UpdateSeqNumber sets
	/// both bounds. ClearTimelines restores them.
	/// </summary>
	private long _apiFirstGetSeqNumber = int.MaxValue;
	private long _apiLastGetSeqNumber = -1;

	/// <summary>
	/// The post cool-down. While it is started, LockSubmit is true, the footer disables its input
	/// and Submit refuses to post.
	/// </summary>
	private RealtimeIntervalTimer _submitInterval = new RealtimeIntervalTimer();

	public long apiFirstGetSeqNumber { get { return _apiFirstGetSeqNumber; } }
	public long apiLastGetSeqNumber { get { return _apiLastGetSeqNumber; } }

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the to-top button
		WireTaps(new GameObject[] { _toTopButton.GetComponentInChildren<Button>(true).gameObject }, new string[] { "OnToTopClick" });
	}

	public bool LockSubmit()
	{
		return _submitInterval.IsStarted();
	}

	private void Update()
	{
		// Polled every frame; once the cool-down ends it is stopped and the footer's input is
		// re-enabled.
		if (_submitInterval.CheckEnded())
		{
			_submitInterval.Stop();
			_dtFooter.UpdateTalkButtonEnable();
		}
	}

	public void UpdateSeqNumber(List<TimelineListItem.TimelineListItemParam> newTimeline)
	{
		// Widens the seen range. For example, bounds 10..15 with entries 8, 12 and 20 become
		// 8..20.
		foreach (var timeline in newTimeline)
		{
			if (timeline.seqNumber > apiLastGetSeqNumber)
			{
				_apiLastGetSeqNumber = timeline.seqNumber;
			}
			if (timeline.seqNumber < apiFirstGetSeqNumber)
			{
				_apiFirstGetSeqNumber = timeline.seqNumber;
			}
		}
	}

	public void Initialize(OnCompleteDelegate onComplete)
	{
		// Hides the list, which CoStartup shows again with a 0.2 second duration after the footer
		// has moved.
		_dtFooter.ListHide();
		_dtFooter.teamTimelineRoot = this;
		if (onComplete != null)
		{
			onComplete();
		}
	}

	public void Startup(Action onComplete)
	{
		StartCoroutine(CoStartup(onComplete));
	}

	private IEnumerator CoStartup(Action onComplete)
	{
		// Setup returns null, so this only waits one frame.
		yield return _dtFooter.Setup(OnSubmitMessage);

		_dtFooter.ShowDefault();

		// Waits for the footer's tweens from ShowDefault to finish before the list is shown; after
		// one more frame it waits again for the footer's tweens.
		while (_dtFooter.tweeners.Count > 0)
		{
			yield return 0;
		}

		_dtFooter.ListShow(0.2f);

		yield return 0;

		while (_dtFooter.tweeners.Count > 0)
		{
			yield return 0;
		}

		// A full reload (isAddTasks false) rebuilds the list from the stored history.
		UpdateTimeline(false, () =>
		{
			// If the controller still has queued entries, the clear shield blocks touches until
			// its next timelineComplete. The handler removes itself, which is why cb is declared
			// first so the lambda can refer to it.
			if (_dtFooter.listController.timelineTasksCount > 0)
			{
				Singleton<ShieldManager>.Instance.DisplayClearShield();
				TimelineListController.TimelineCallback cb = null;

				cb = () =>
				{
					_dtFooter.listController.timelineComplete -= cb;
					Singleton<ShieldManager>.Instance.HideClearShield();
				};

				_dtFooter.listController.timelineComplete += cb;
			}
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	public void ClearTimelines()
	{
		// Clears the stored timeline, the list view and the sequence bounds together, so the next
		// update starts from no known entries.
		TeamState.TimelineData timelineData = TeamServiceGenerated.New().GetState().timelineData;
		timelineData.ClearTimeline();
		_dtFooter.listController.timeline.Clear();
		this._apiFirstGetSeqNumber = int.MaxValue;
		this._apiLastGetSeqNumber = -1;
	}

	public override void Init()
	{
		base.Init();
		_dtFooter.listController.timeline.onDragWillStart += this.timeline_onDragWillStart;
		_dtFooter.listController.timeline.onDragFinished += this.timeline_onDragFinished;
	}

	public override void Format()
	{
		_dtFooter.listController.timeline.onDragWillStart -= this.timeline_onDragWillStart;
		_dtFooter.listController.timeline.onDragFinished -= this.timeline_onDragFinished;

		// Unfinished tweens are completed, jumping to their end values, before the table is
		// cleared and the base Format runs.
		foreach (var val in _tweeners.Values)
		{
			if (val != null && !val.isComplete)
			{
				val.Complete();
			}
		}
		_tweeners.Clear();

		base.Format();
	}

	private void SetParamTimelines(List<TimelineListItem.TimelineListItemParam> list)
	{
		foreach (var item in list)
		{
			// Avatar entries get animation data from the scene root by sender id only when it is
			// missing. The face atlas is set only if an avatar was found.
			if (item.speaker == TimelineListItem.Speaker.Avatar)
			{
				var teamTimelineLargeData = (TeamTimelineLargeData)item.val;
				var avatarParam = (TimelineListItem.AvatarParam) item.characterParam;
				if (avatarParam.animationData == null && teamTimelineLargeData != null)
				{
					avatarParam.animationData = this._sceneRoot.GetAvatar(teamTimelineLargeData.senderId);
					avatarParam.faceAtlas = (avatarParam.animationData != null) ? this._sceneRoot.avatarFaceAtlas : null;
				}
			}
			if (item.actionParam is TimelineListItem.MessageActionParam)
			{
				var teamTimelineLargeData = (TeamTimelineLargeData)item.val;
				var messageActionParam = ((TimelineListItem.MessageActionParam)item.actionParam);
				// Only messages that carry a link get a click handler and a button image number.
				if (messageActionParam != null && teamTimelineLargeData != null && !string.IsNullOrEmpty(teamTimelineLargeData.link))
				{
					messageActionParam.onClickButton = new TimelineListItem.OnListItemEventDelegate(this.OnClickTimelineMessage);
					messageActionParam.buttonNumber = teamTimelineLargeData.GetLinkButtonImageNumber();
				}
			}
		}
	}

	private void OnClickTimelineMessage(TimelineListItem.TimelineListItemParam param)
	{
		if (param != null)
		{
			var timeLineLargeData = (TeamTimelineLargeData) param.val;
			if (timeLineLargeData != null && _sceneRoot != null)
			{
				_sceneRoot.OnTapLinkTimelineLog(timeLineLargeData.link);
			}
		}
	}

	private void UpdateListHistory()
	{
		// Requests entries older than the lowest sequence number seen.
		var timeData = TeamServiceGenerated.New().GetState().timelineData;
		TeamTimelineService service = TeamTimelineServiceGenerated.New();
		service.History(apiFirstGetSeqNumber, () =>
		{
			UpdateSeqNumber(timeData.newlyArrivedTimeline);

			if (CheckNewTeam())
			{
				_sceneRoot.UpdateTeamData();
			}
			else
			{
				if (timeData.newlyArrivedTimeline.Count > 0)
				{
					SetParamTimelines(timeData.newlyArrivedTimeline);
					// A reversed copy is handed to AddLastTimelines, leaving the state's list in
					// its own order.
					var tasks = new List<TimelineListItem.TimelineListItemParam>(timeData.newlyArrivedTimeline);
					tasks.Reverse();
					_dtFooter.listController.AddLastTimelines(tasks);
				}
			}

		}, (meta) =>
		{
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}

	public void UpdateTimeline(bool isAddTasks, Action callback = null)
	{
		// Starts nothing once the object is destroyed or inactive, since Unity cannot run a
		// coroutine on an inactive GameObject.
		if(isDestroiedObject==false && gameObject.activeInHierarchy)
			StartCoroutine(CoUpdateTimeline(isAddTasks, callback));
	}

	/// <summary>
	/// Serializes timeline updates; each reply, failure and recursion path in CoUpdateTimeline
	/// clears it.
	/// </summary>
	private bool _isUpdatingTimeline = false;

	public IEnumerator CoUpdateTimeline(bool isAddTasks, Action callback = null)
	{
		// A second update waits until the end of each frame until the first one clears the flag.
		while (_isUpdatingTimeline)
		{
			yield return new WaitForEndOfFrame();
		}

		_isUpdatingTimeline = true;

		TeamTimelineService service = TeamTimelineServiceGenerated.New();
		var timeLineData = service.GetState().timelineData;

		// Requests entries newer than the highest sequence number seen.
		service.UpdateInfo(apiLastGetSeqNumber, () =>
		{
			UpdateSeqNumber(timeLineData.newlyArrivedTimeline);

			// For a new team the list is not updated: the callback runs, then the scene reloads
			// team data.
			if (CheckNewTeam())
			{
				if (callback != null)
				{
					callback();
				}
				_sceneRoot.UpdateTeamData();
				_isUpdatingTimeline = false;
				return;
			}

			if (isAddTasks)
			{
				var len = timeLineData.newlyArrivedTimeline.Count;
				var tasks = timeLineData.newlyArrivedTimeline;
				SetParamTimelines(tasks);
				_dtFooter.listController.AddTimelines(tasks);

				// 残っている場合は繰り返す
				if (len >= 20)
				{
					// A batch of 20 or more counts as possibly incomplete. For example, if 20
					// arrive, the next request starts from the new highest number; if 7 arrive,
					// the callback runs. The new coroutine starts while the flag is still set, so
					// it waits until the next line clears the flag, and the callback is passed on
					// so it runs once at the end.
					UpdateTimeline(isAddTasks, callback);
					_isUpdatingTimeline = false;
					return;
				}
				else
				{
					if (callback != null)
					{
						callback();
					}
					CheckAfterTimelineUpdate();
				}

				_isUpdatingTimeline = false;
			}
			else
			{
				// 残っている場合は繰り返す
				if (timeLineData.newlyArrivedTimeline.Count >= 20)
				{
					// The same repeat rule applies to a full reload; nothing is drawn until a
					// batch under 20 arrives.
					UpdateTimeline(isAddTasks, callback);
					_isUpdatingTimeline = false;
					return;
				}
				else
				{
					// 履歴を利用して再描画する
					var tasks = timeLineData.GetTimelineHistory(this.apiFirstGetSeqNumber);
					// The list is rebuilt from every stored entry from the lowest seen number on,
					// then scrolled to the bottom. The flag is cleared only when SetTimelines
					// completes.
					SetParamTimelines(tasks);
					_dtFooter.listController.SetTimelines(tasks, () =>
					{
						_dtFooter.listController.SetListBottom();
						if (callback != null)
						{
							callback();
						}
						CheckAfterTimelineUpdate();
						_isUpdatingTimeline = false;
					});
				}
			}
		}, (meta) =>
		{
			// On failure the callback still runs and the flag is cleared, so a failed request
			// blocks neither later updates nor Startup's completion.
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
			if (callback != null)
			{
				callback();
			}
			_isUpdatingTimeline = false;
		});
	}

	public void UpdateListItem()
	{
		_dtFooter.listController.UpdateListItem();
	}

	private void timeline_onDragWillStart()
	{
		_dtFooter.OnDragWillStart();
		// Any drag brings the footer to Show and the to-top button into view, unless both are
		// there already.
		if (_dtFooter.footerPosition != TeamTimelineFooterPosition.Show ||
			_toTopButton.position != DTToTopButton.Position.Show)
		{
			_dtFooter.footerPosition = TeamTimelineFooterPosition.Show;
			_toTopButton.position = DTToTopButton.Position.Show;
		}
	}

	private void timeline_onDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		if (_dtFooter.footerPosition == TeamTimelineFooterPosition.Show)
		{
			_dtFooter.OnDragFinished(verticalScrollValue, horizontalScrollValue);

			// Fetches run only when the footer is at Show and not tweening. A scroll value of 1 or
			// more fetches newer entries, and 0 or less fetches older history.
			if (_dtFooter.tweeners.Count <= 0)
			{
				if (_dtFooter.listController.scrollBar.value >= 1f)
				{
					GetNewTimeline();
				}
				else if (_dtFooter.listController.scrollBar.value <= 0f)
				{
					UpdateListHistory();
				}
			}
		}
	}

	private void OnToTopClick()
	{
		// At Show, scrolls to the list's bottom and hides the button; otherwise the footer returns
		// to Show.
		if (_dtFooter.footerPosition == TeamTimelineFooterPosition.Show)
		{
			_dtFooter.listController.SetListBottom();
			_toTopButton.position = DTToTopButton.Position.Hide;
		}
		else
		{
			_dtFooter.ShowDefault();
		}
	}

	private bool OnSubmitMessage(string message)
	{
		return Submit(TeamTimelineLargeData.PostType.Message, 0, message);
	}

	private bool OnSubmitStamp(int stampId)
	{
		return Submit(TeamTimelineLargeData.PostType.Stamp, stampId, string.Empty);
	}

	public bool Submit(TeamTimelineLargeData.PostType type, int id = 0, string text = "")
	{
		// During the cool-down nothing is posted, and an error dialog opens unless
		// CheckOpenAndStackDialog reports true for it.
		if (_submitInterval.IsStarted())
		{
			if (!Beltelio.Singleton<SystemMessageManager>.Instance.CheckOpenAndStackDialog("timelineSubmitErrorDialog"))
			{
				Singleton<SystemMessageManager>.Instance.OpenDialog(
						Localization.instance.Get("game_timeline_submit_error_title"),
						Localization.instance.Get("game_timeline_submit_error_message"),
						SystemMessageManager.DialogButtonType.Ok,
						null,
						SeId.Button,
						SystemMessageManager.DialogButtonType.None,
						null,
						SeId.Button);
			}
			return false;
		}

		// Only messages need text; stamps are sent with an empty string.
		if (type == TeamTimelineLargeData.PostType.Message)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
		}

		TeamTimelineService service = TeamTimelineServiceGenerated.New();
		var timeLineData = service.GetState().timelineData;
		// Sends the highest seen sequence number along with the post; the reply's newly arrived
		// entries are then handled as in an update.
		service.Submit((int)type, id, text, apiLastGetSeqNumber, () =>
		{
			// The cool-down starts only after a successful post: 3 seconds for a stamp, 10 for a
			// message.
			_submitInterval.Start(type == TeamTimelineLargeData.PostType.Stamp ? 3f : 10f);

			UpdateSeqNumber(timeLineData.newlyArrivedTimeline);

			if (CheckNewTeam())
			{
				_sceneRoot.UpdateTeamData();
			}
			else
			{
				var tasks = timeLineData.newlyArrivedTimeline;
				SetParamTimelines(tasks);
				_dtFooter.listController.AddTimelines(tasks);
				CheckAfterTimelineUpdate();
				_dtFooter.UpdateTalkButtonEnable();
				_dtFooter.input.value = null;
			}



		}, (meta) =>
		{
			Singleton<SystemMessageManager>.Instance.HandleError(meta, () =>
			{
				// If a message is rejected with the NG-word error, the text is kept and the input
				// reselected for editing; any other error clears the input.
				if (type == TeamTimelineLargeData.PostType.Message && meta.error.errorId == ErrorData.ErrorId.WithNgword)
				{
					_dtFooter.input.Select();
				}
				else
				{
					_dtFooter.input.value = null;
				}
			});
		});
		// Returns true once the request is sent, before any reply, so true does not mean the post
		// succeeded.
		return true;
	}

	public void GetNewTimeline()
	{
		UpdateTimeline(true);
	}

	private bool CheckNewTeam()
	{
		var timeLineData = TeamServiceGenerated.New().GetState().timelineData;
		if (timeLineData.isNewTeam)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runs after list updates; if the old player data flag is set, the scene reloads team data.
	/// </summary>
	private void CheckAfterTimelineUpdate()
	{
		var timeLineData = TeamServiceGenerated.New().GetState().timelineData;

		if (timeLineData.isOldTeamPlayerData)
		{
			_sceneRoot.UpdateTeamData();
		}
	}

	public delegate void OnCompleteDelegate();
}
