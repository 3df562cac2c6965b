/*
 * Queues timeline entries and adds them to the scrolling list one at a time, in the order they
 * were queued. AddTimelineTask appends a closure to _timelineTasks. Each frame, Update takes the
 * first closure only while no task is running and isTimelineTaskEnabled is set; the task's
 * callback clears _isDoingTask so the next one can start. A queued wave action from the left side
 * also starts the footer's wave animation, and a finished task holds the queue until that
 * animation ends. SetTimelines instead rebuilds the whole list in one pass, first filling in
 * avatar face data from the selected game's players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class DTListController : GameMainContent
{
	public delegate void TimelineCallback();

	private delegate void TimelineTask(DTListController.TimelineCallback callback);

	/// <summary>
	/// Set from the moment Update starts a task until that task's callback runs. While set, Update
	/// starts nothing, so a task whose callback never runs holds every later entry.
	/// </summary>
	private bool _isDoingTask;

	[SerializeField]
	private ListContainer _timeline;

	[SerializeField]
	private UIPanel _dragPanel;

	[SerializeField]
	private UIScrollBar _scrollBar;

	[SerializeField]
	protected GameMainViewBase _sceneRoot;

	[SerializeField]
	private DTFooter _dtFooter;

	/// <summary>
	/// Only Update removes entries, and always from the front, so tasks run in the order they were
	/// added.
	/// </summary>
	private List<DTListController.TimelineTask> _timelineTasks = new List<DTListController.TimelineTask>();

	public bool isTimelineTaskEnabled = true;

	private UIAtlas _faceAtlas;

	/// <summary>
	/// AddTimelineTask sets this when a wave animation starts, and the footer's completion callback
	/// clears it. While it is set, a finished task keeps _isDoingTask true until
	/// CoWaitPlayWaveAnimation sees it go false.
	/// </summary>
	private bool _isPlayWaveAnimation;

	public int timelineTasksCount
	{
		get
		{
			return this._timelineTasks.Count;
		}
	}

	public ListContainer timeline
	{
		get
		{
			return this._timeline;
		}
	}

	public UIPanel dragPanel
	{
		get
		{
			return this._dragPanel;
		}
	}

	public UIScrollBar scrollBar
	{
		get
		{
			return this._scrollBar;
		}
	}

	public event DTListController.TimelineCallback timelineComplete;

	public void SetFaceAtlas(UIAtlas atlas)
	{
		this._faceAtlas = atlas;
	}

	/// <summary>
	/// Fades the drag panel to alpha 0 over duration and then deactivates it. With no duration, or
	/// when the panel is already inactive, it sets alpha 0 and deactivates at once. A missing panel
	/// returns without doing anything.
	/// </summary>
	public void ListHide(float duration = 0f)
	{
		if (this._dragPanel == null || this._dragPanel.gameObject == null)
		{
			return;
		}
		if (this._dragPanel.gameObject.activeSelf && duration > 0f)
		{
			base.TweenTo("alpha", this._dragPanel, duration, 0f, delegate
			{
				// The panel is checked again because the tween ends some time later.
				if (this._dragPanel.gameObject != null)
				{
					this._dragPanel.gameObject.SetActive(false);
				}
			}, Holoville.HOTween.EaseType.EaseInOutSine);
		}
		else
		{
			this._dragPanel.alpha = 0f;
			this._dragPanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Activates the panel first, then fades its alpha to 1 over duration, or sets it at once when
	/// duration is 0 or less.
	/// </summary>
	public void ListShow(float duration = 0f)
	{
		this._dragPanel.gameObject.SetActive(true);
		if (duration > 0f)
		{
			base.TweenTo("alpha", this._dragPanel, duration, 1f, null, Holoville.HOTween.EaseType.EaseInOutSine);
		}
		else
		{
			this._dragPanel.alpha = 1f;
		}
	}

	public override void Awake()
	{
		// The scene file pointed the scene root at the game view this list sits in.
		_sceneRoot = GameMainViewBase.Around(_sceneRoot, this);
		// The scene file's list held a TimelineListItem prefab.
		_timeline.SetListItemPrefab(Resources.Load<TimelineListItem>("TimelineListItem"));
		// Clears any subscribers so the event starts with none.
		this.timelineComplete = null;
	}

	/// <summary>
	/// Starts at most one task per frame. When the task calls back and no wave animation is
	/// playing, the queue is freed at once; otherwise CoWaitPlayWaveAnimation frees it once the
	/// flag clears. timelineComplete fires only if nothing is still waiting. Example: with A and B
	/// queued, A's callback sees Count 1 and stays silent, and B's callback sees 0 and fires.
	/// </summary>
	private void Update()
	{
		if (this._isDoingTask || !this.isTimelineTaskEnabled)
		{
			return;
		}
		if (this._timelineTasks != null && this._timelineTasks.Count > 0)
		{
			DTListController.TimelineTask timelineTask = this._timelineTasks[0];
			// The task is removed before it runs, so the Count checked in its callback covers only
			// tasks still waiting.
			this._timelineTasks.RemoveAt(0);
			// A null entry is dropped without setting _isDoingTask, so the next entry is tried on
			// the next frame.
			if (timelineTask != null)
			{
				this._isDoingTask = true;
				timelineTask(delegate
				{
					if (!this._isPlayWaveAnimation)
					{
						this._isDoingTask = false;
						if (this.timelineComplete != null && this._timelineTasks.Count <= 0)
						{
							this.timelineComplete();
						}
					}
					else
					{
						base.StartCoroutine(this.CoWaitPlayWaveAnimation(delegate
						{
							this._isDoingTask = false;
							if (this.timelineComplete != null && this._timelineTasks.Count <= 0)
							{
								this.timelineComplete();
							}
						}));
					}
				});
			}
		}
	}

	/// <summary>
	/// Yielding 0 waits one frame per check until the wave flag clears, then calls back.
	/// </summary>
	private IEnumerator CoWaitPlayWaveAnimation(DTListController.TimelineCallback callback)
	{
		while (this._isPlayWaveAnimation)
		{
			yield return 0;
		}
		if (callback != null)
		{
			callback();
		}
		yield break;
	}

	/// <summary>
	/// Queues every entry with startup alpha 1, then empties the caller's list; an empty list is
	/// only cleared.
	/// </summary>
	public void AddTimelines(List<TimelineListItem.TimelineListItemParam> timelines, bool playAddAnimation)
	{
		if (timelines.Count > 0)
		{
			using (List<TimelineListItem.TimelineListItemParam>.Enumerator enumerator = timelines.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TimelineListItem.TimelineListItemParam current = enumerator.Current;
					this.AddTimelineTask(current, 1f, playAddAnimation);
				}
			}
		}
		timelines.Clear();
	}

	/// <summary>
	/// This only enqueues; nothing is inserted until Update runs the task. If isDestroiedObject is
	/// true by then, the task just calls back so the queue keeps moving.
	/// </summary>
	public void AddTimelineTask(TimelineListItem.TimelineListItemParam param, float startupAlpha, bool playAddAnimation)
	{
		this._timelineTasks.Add(delegate(DTListController.TimelineCallback callback)
		{
			if (this.isDestroiedObject)
			{
				if (callback != null)
				{
					callback();
				}
			}
			else
			{
				this.AddTimelineListItem(callback, param, startupAlpha, playAddAnimation);
			}
		});
		// The wave animation starts at enqueue time, not when the task runs, and only for wave
		// actions with isLeft set.
		TimelineListItem.WaveExecuteActionParam waveExecuteActionParam = param.actionParam as TimelineListItem.WaveExecuteActionParam;
		if (waveExecuteActionParam != null && param.isLeft)
		{
			this._isPlayWaveAnimation = true;
			this._dtFooter.PlayWaveAnimation(delegate
			{
				this._isPlayWaveAnimation = false;
			});
		}
	}

	public Coroutine SetTimelines(List<TimelineListItem.TimelineListItemParam> list, DTListController.TimelineCallback callback = null)
	{
		return base.StartCoroutine(this.CoSetTimelines(list, callback));
	}

	/// <summary>
	/// Before the rebuild, every avatar entry gets the face-icon click handler. An entry with no
	/// animationData also gets the face atlas and, if the scene root has an avatar for the sender's
	/// player, that avatar's data. Entries with senderId 0 or less, or whose sender is not a player
	/// in the game, keep no animation data.
	/// </summary>
	private IEnumerator CoSetTimelines(List<TimelineListItem.TimelineListItemParam> list, DTListController.TimelineCallback callback)
	{
		GameState.GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		if (list != null)
		{
			using (List<TimelineListItem.TimelineListItemParam>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TimelineListItem.TimelineListItemParam timelineListItemParam = enumerator.Current;
					if (timelineListItemParam != null && timelineListItemParam.speaker == TimelineListItem.Speaker.Avatar && timelineListItemParam.characterParam != null)
					{
						TimelineListItem.AvatarParam avatarParam = timelineListItemParam.characterParam as TimelineListItem.AvatarParam;
						if (avatarParam != null)
						{
							avatarParam.onClickFaceIcon = new TimelineListItem.OnListItemEventDelegate(this.OnClickFaceIcon);
							if (avatarParam.animationData == null)
							{
								GamePlayerData gamePlayerData = null;
								if (avatarParam.senderId > 0L)
								{
									gamePlayerData = detail.GetGamePlayerData(avatarParam.senderId);
								}
								if (gamePlayerData != null && this._sceneRoot != null)
								{
									PlayerAvatarAnimation avatar = this._sceneRoot.GetAvatar(gamePlayerData.playerId);
									avatarParam.faceAtlas = this._faceAtlas;
									if (avatar != null)
									{
										avatarParam.animationData = avatar.data;
									}
								}
							}
						}
					}
				}
			}
		}
		if (this._timeline != null && this._timeline.gameObject != null)
		{
			// An active list is filled with SetAsync; this coroutine waits for that to finish,
			// then for one more end of frame. An inactive list is filled with Set in one step.
			if (this._timeline.gameObject.activeInHierarchy)
			{
				// Each entry is converted to ListItemParam by plain assignment.
				yield return this._timeline.SetAsync<TimelineListItem>(list.ConvertAll<ListItemParam>(delegate(TimelineListItem.TimelineListItemParam source)
				{
					ListItemParam result = source;
					return result;
				}), false);
				yield return new WaitForEndOfFrame();
			}
			else
			{
				this._timeline.Set<TimelineListItem>(list.ConvertAll<ListItemParam>(delegate(TimelineListItem.TimelineListItemParam source)
				{
					ListItemParam result = source;
					return result;
				}), false);
			}
			this._timeline.Reposition(false, true, 0);
		}
		if (callback != null)
		{
			callback();
		}
		yield break;
	}

	/// <summary>
	/// Sends an entry to Insert. For an avatar entry it first sets the click handler and looks up
	/// the sender. A known player whose avatar the scene root has gets face data and is inserted. A
	/// known player with no avatar skips Insert and goes straight to InsertComplete. An unknown
	/// sender, or senderId 0 or less, is inserted without face data. A null param just calls back.
	/// </summary>
	private void AddTimelineListItem(DTListController.TimelineCallback callback, TimelineListItem.TimelineListItemParam param, float startupAlpha, bool playAddAnimation)
	{
		if (param != null)
		{
			if (param.speaker != TimelineListItem.Speaker.Avatar)
			{
				this.Insert(callback, param, startupAlpha, playAddAnimation);
			}
			else
			{
				TimelineListItem.AvatarParam avatarParam = param.characterParam as TimelineListItem.AvatarParam;
				if (avatarParam != null)
				{
					avatarParam.onClickFaceIcon = new TimelineListItem.OnListItemEventDelegate(this.OnClickFaceIcon);
					GameState.GameDetailData gameDetailData = GameServiceGenerated.New().GetSelectedGameDetail();
					GamePlayerData gamePlayerData = null;
					if (avatarParam.senderId > 0L)
					{
						gamePlayerData = gameDetailData.GetGamePlayerData(avatarParam.senderId);
					}
					if (gamePlayerData != null)
					{
						PlayerAvatarAnimation avatar = this._sceneRoot.GetAvatar(gamePlayerData.playerId);
						if (avatar != null)
						{
							avatarParam.faceAtlas = this._faceAtlas;
							avatarParam.animationData = avatar.data;
							this.Insert(callback, param, startupAlpha, playAddAnimation);
						}
						else
						{
							this.InsertComplete(callback, param);
						}
						return;
					}
					this.Insert(callback, param, startupAlpha, playAddAnimation);
				}
				else
				{
					this.Insert(callback, param, startupAlpha, playAddAnimation);
				}
			}
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// Finds the index by scanning for the first item with a positive seqNumber smaller than the
	/// new one; if none is found the index stays 0, the top. Example: with items 9, 7 and 4, a new
	/// 6 gets index 2, before the 4. A new 2 gets index 0. A seqNumber already in the list is not
	/// inserted again.
	/// </summary>
	private void Insert(DTListController.TimelineCallback callback, TimelineListItem.TimelineListItemParam param, float startupAlpha, bool playAddAnimation)
	{
		int index = 0;
		List<ListItemBase> items = this._timeline.items;
		for (int i = 0; i < items.Count; i++)
		{
			// The cast requires every list item to be a TimelineListItem.
			TimelineListItem existingItem = (TimelineListItem)items[i];
			if (existingItem.param.seqNumber == param.seqNumber)
			{
				this.InsertComplete(callback, param);
				return;
			}
			if (existingItem.param.seqNumber > 0L && existingItem.param.seqNumber < param.seqNumber)
			{
				index = i;
				break;
			}
		}
		TimelineListItem insertedItem = this._timeline.Insert<TimelineListItem>(index, true, false);
		insertedItem.SetUp(param, startupAlpha);
		// The list is laid out again and the scroll reset before any add animation plays.
		this._timeline.Reposition(false, true, 0);
		this.SetListBottom();
		if (playAddAnimation)
		{
			base.StartCoroutine(insertedItem.CoPlayAddAnimation(delegate
			{
				this.InsertComplete(callback, param);
			}));
		}
		else
		{
			this.InsertComplete(callback, param);
		}
	}

	private void InsertComplete(DTListController.TimelineCallback callback, TimelineListItem.TimelineListItemParam param)
	{
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Stops the scroll view's spring, moves the panel to its origin and sets the clip centre's y
	/// to half the clip height minus the vertical softness. Example: a height of 800 and a softness
	/// of 10 give y 390. Item states are rechecked at end of frame, after layout has run.
	/// </summary>
	public void SetListBottom()
	{
		this._timeline.GetScrollView().DisableSpring();
		this._dragPanel.transform.localPosition = Vector3.zero;
		Vector4 clipRange = this._dragPanel.clipRange;
		clipRange = new Vector4(clipRange.x, clipRange.w / 2f - this._dragPanel.clipSoftness.y, clipRange.z, clipRange.w);
		this._dragPanel.clipRange = clipRange;
		base.StartCoroutine(this.CoWaitCheckItemState());
	}

	private IEnumerator CoWaitCheckItemState()
	{
		yield return new WaitForEndOfFrame();
		this._timeline.CheckItemState(true);
		yield break;
	}

	/// <summary>
	/// Opens the profile dialog for the avatar entry's sender in the selected game. Entries from
	/// other speakers, and senderId 0 or less, are ignored.
	/// </summary>
	private void OnClickFaceIcon(TimelineListItem.TimelineListItemParam parm)
	{
		if (parm != null && parm.speaker == TimelineListItem.Speaker.Avatar && parm.characterParam.senderId > 0L)
		{
			GameService gameService = GameServiceGenerated.New();
			GameState state = gameService.GetState();
			GameState.GameDetailData selectedGame = state.selectedGame;
			SceneManager instance = Singleton<SceneManager>.Instance;
			long senderId = parm.characterParam.senderId;
			instance.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0L, senderId, ProfileDialogWindow.ProfileDialogButtonSet.Default, null, null, null, null, null, selectedGame.data, 0), false);
		}
	}
}
