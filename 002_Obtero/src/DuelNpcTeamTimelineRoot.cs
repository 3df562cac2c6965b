/*
 * Loads an NPC team's duel timeline into a list controller in pages. UpdateNewTimeline fetches
 * entries after the newest sequence number seen, and UpdateHistoryTimeline, triggered by a drag
 * that ends with the scroll bar at or below 0, fetches older entries from the oldest number seen.
 * A busy flag makes the two kinds of fetch run one at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Assets;
using Obtero.Models.Data;

public class DuelNpcTeamTimelineRoot : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private TimelineListController _listController;

	private bool _isUpdatingTimeline = false;

	/// <summary>
	/// These start at the extremes so the first item seen sets both bounds; items 5, 7 and 6 leave
	/// first 5 and last 7.
	/// </summary>
	private long _firstGetSeqNumber = long.MaxValue;
	private long _lastGetSeqNumber = -1;

	public TimelineListController listController
	{
		get { return _listController; }
	}

	public override void Init()
	{
		base.Init();
		// Subscribed here and removed in Format, so the drag handler is only active between the
		// two.
		_listController.timeline.onDragFinished += OnTimelineDragFinish;
	}

	public override void Format()
	{
		base.Format();
		_listController.timeline.onDragFinished -= OnTimelineDragFinish;
	}

	private void OnTimelineDragFinish(float verticalScrollValue, float horizontalScrollValue)
	{
		if(_listController.scrollBar.value <= 0)
		{
			UpdateHistoryTimeline();
		}
	}

	public void UpdateSeqNumber(List<TimelineListItem.TimelineListItemParam> paramList)
	{
		if(paramList == null || paramList.Count <= 0)
		{
			return;
		}

		foreach(var param in paramList)
		{
			if(_lastGetSeqNumber < param.seqNumber)
			{
				_lastGetSeqNumber = param.seqNumber;
			}
			if(_firstGetSeqNumber > param.seqNumber)
			{
				_firstGetSeqNumber = param.seqNumber;
			}
		}
	}

	public void UpdateNewTimeline(bool forRefresh, Action callback = null)
	{
		StartCoroutine(CoUpdateNewTimeline(forRefresh, callback));
	}
	private IEnumerator CoUpdateNewTimeline(bool forRefresh, Action callback = null)
	{
		// Waits a frame at a time while another fetch holds the busy flag.
		while(_isUpdatingTimeline)
		{
			yield return 0;
		}

		_isUpdatingTimeline = true;

		var service = DuelServiceGenerated.New();
		var state = service.GetState();

		//イベントIDない場合は正常動作しないため強制終了
		if(!state.eventId.HasValue)
		{
			// The callback still runs, so a waiting scene init can finish.
			if(callback != null)
			{
				callback();
			}

			_isUpdatingTimeline = false;

			yield break;
		}

		var timelineData = state.timelineData;

		service.DuelNpcTeamTimeline(
			eventId: state.eventId.Value,
			seqNumber: _lastGetSeqNumber,
			forRefresh: forRefresh,
			onSuccess: () => {

				// If the object was destroyed while waiting, the list is left alone, but the
				// callback still runs and the flag is released.
				if(isDestroiedObject)
				{
					if(callback != null)
					{
						callback();
					}

					_isUpdatingTimeline = false;
					return;
				}

				UpdateSeqNumber(timelineData.newlyArrivedTimelineParamList);

				//タイムラインの更新
				if(forRefresh)
				{
					_listController.AddTimelines(timelineData.newlyArrivedTimelineParamList, null);

					// A page of 20 or more means more entries may be waiting, so another fetch is
					// queued with the same callback. Releasing the flag right after lets the
					// queued coroutine, which has already yielded on the flag, go ahead next
					// frame.
					if(timelineData.newlyArrivedTimelineParamList.Count >= 20)
					{
						UpdateNewTimeline(forRefresh, callback);
						_isUpdatingTimeline = false;
					}
					else
					{
						if(callback != null)
						{
							callback();
						}

						_isUpdatingTimeline = false;
					}
				}
				else 
				{
					if(timelineData.newlyArrivedTimelineParamList.Count >= 20)
					{
						UpdateNewTimeline(forRefresh, callback);
						_isUpdatingTimeline = false;
					}
					else
					{
						// On the last page of a first load, the whole list is rebuilt from the
						// oldest sequence number seen rather than appended page by page.
						var timelineParamList = timelineData.GetTimelineParamList(_firstGetSeqNumber);

						_listController.SetTimelines(timelineParamList, () => {
							
							//更にデータが上にズレる可能性があるため、リストの一番下まで移動する。
							_listController.SetListBottom();

							if(callback != null)
							{
								callback();
							}

							_isUpdatingTimeline = false;

						});
					}
				}

			},
			onFailure: (meta) => {

				// Failures still run the callback and release the flag, so the caller is not left
				// waiting.
				SystemMessageManager.Instance.HandleError(meta);

				if(callback != null)
				{
					callback();
				}

				_isUpdatingTimeline = false;
			});
	}

	public void UpdateHistoryTimeline()
	{
		StartCoroutine(CoUpdateHistoryTimeline());
	}
	private IEnumerator CoUpdateHistoryTimeline()
	{
		while(_isUpdatingTimeline)
		{
			yield return 0;
		}
		
		_isUpdatingTimeline = true;

		var service = DuelServiceGenerated.New();
		var state = service.GetState();

		//イベントIDない場合は正常動作しないため強制終了
		if(!state.eventId.HasValue)
		{
			_isUpdatingTimeline = false;
			yield break;
		}

		var timelineData = state.timelineData;

		// History asks from the oldest sequence number seen and appends the result with
		// AddLastTimelines; there is no callback to run.
		service.DuelNpcTeamTimelineHistory(
			eventId: state.eventId.Value,
			sinceSeqNumber: _firstGetSeqNumber,
			onSuccess: () => {

				if(isDestroiedObject)
				{
					_isUpdatingTimeline = false;
					return;
				}

				UpdateSeqNumber(timelineData.newlyArrivedTimelineParamList);

				//タイムラインの更新
				_listController.AddLastTimelines(timelineData.newlyArrivedTimelineParamList);

				_isUpdatingTimeline = false;
			},
			onFailure: (meta) => {
				
				SystemMessageManager.Instance.HandleError(meta);

				_isUpdatingTimeline = false;
			});
	}
}
