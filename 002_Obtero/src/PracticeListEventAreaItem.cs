/*
 * Shows event cheer banners on a practice area row. SetEventId stores the event id and then does
 * one of two things: with no event it resets the team cheer viewer, otherwise it refreshes the
 * viewers from master data and the practice service state. Each viewer gets data only when the
 * event qualifies, and it is hidden when that data is null. The three setters share the same
 * expiry check.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Common;
using static Obtero.Const;

/// <summary>
/// Event付き広場選択項目
/// 全部のリストアイテムの共通部分
/// </summary>
public class PracticeListEventAreaItem : PracticeListAreaItemBase
{
	// イベント表示系
	[SerializeField] protected EventCheerViewer _eventCheer;
	[SerializeField] protected EventUserCheerViewer _uesrEventCheer;
	[SerializeField] protected EventCheerViewer _cyclingGoldStage;
	protected int _eventId;

	protected void SetEventId( int eventId )
	{
		_eventId = eventId;
		// Ids of zero or below count as no event; only the team cheer viewer is reset, and the
		// user and cycling viewers keep what they showed.
		if( _eventId <= 0 ) // イベント無し
		{
			NotEvent();
			return;
		}

		if( _eventCheer != null )
		{
			_eventCheer.gameObject.SetActive( false );
		}

		UpdateEventCheer();
		UpdateUserEventCheer();
	}

	/// <summary>
	/// チームチア情報を更新する
	/// </summary>
	public void UpdateEventCheer()
	{
		// チーム応援更新
		if( _eventCheer != null )
		{
			TeamEventCheerLargeData cheerData = null;
			// Team cheer data is read only when master data has an EventCheer item for this event;
			// otherwise null is passed and the viewer is hidden.
			var item = MasterDataManager.GetEventItem( _eventId, EventItemLargeData.Type.EventCheer );
			if( item != null )
			{
				var state = PracticeServiceGenerated.New().GetState();
				cheerData = state.teamEventCheer;
			}

			SetEventCheer( cheerData );
		}

		// PUサイクリング応援更新
		if( _cyclingGoldStage != null )
		{
			TeamEventCheerLargeData cheerData = null;
			var eventLd = MasterDataManager.GetEvent( _eventId );
			// A missing event record or any non-Cycling type yields null, which hides the cycling
			// viewer.
			if( eventLd != null && eventLd.type == EventType.Cycling )
			{
				var state = PracticeServiceGenerated.New().GetState();
				cheerData = state.GetEnableTeamEventCheer( TeamEventCheerLargeData.Type.GoldHeartBonusStage );
			}

			SetCyclingGoldStage( cheerData );
		}
	}

	/// <summary>
	/// イベントのチーム応援中の場合の表示
	/// </summary>
	protected void SetEventCheer( TeamEventCheerLargeData eventCheer )
	{
		// Expects _eventCheer to be non-null, which UpdateEventCheer checks before calling.
		if( eventCheer != null )
		{
			// Taken before Setup so it compares the viewer's previous expiry with the new one: a
			// viewer holding expiry A that is given B restarts its countdown, while a first setup
			// with no stored expiry does not.
			var renewExpiredAt = _eventCheer.expiredAt != null
				&& _eventCheer.expiredAt != eventCheer.expiredAt
				;

			_eventCheer.Setup( eventCheer );

			if( renewExpiredAt )
			{
				_eventCheer.ChangeRemainingTime();
			}
		}
		else
		{
			_eventCheer.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// イベント無し
	/// </summary>
	protected void NotEvent()
	{
		if( _eventCheer != null )
		{
			_eventCheer.Setup( null );
		}
	}

	/// <summary>
	/// ユーザー応援情報を更新する
	/// </summary>
	public void UpdateUserEventCheer()
	{
		// [ラブカ]理事応援情報更新
		if( _uesrEventCheer != null )
		{
			UserEventCheerLargeData cheerData = null;
			// Without a LoveCard item for the event, null is passed and the user viewer is hidden.
			var item = MasterDataManager.GetEventItem( _eventId, EventItemLargeData.Type.LoveCard );
			if( item != null )
			{
				var state = PracticeServiceGenerated.New().GetState();
				cheerData = state.GetEnableUserEventCheer( UserEventCheerLargeData.Type.LoveCard );
			}

			SetUserEventCheer( cheerData );
		}
	}

	/// <summary>
	/// ユーザーのチーム応援表示
	/// </summary>
	private void SetUserEventCheer( UserEventCheerLargeData eventCheer )
	{
		if( eventCheer != null )
		{
			// Same before-Setup expiry comparison as in SetEventCheer.
			var renewExpiredAt = _uesrEventCheer.expiredAt != null
				&& _uesrEventCheer.expiredAt != eventCheer.expiredAt
				;

			_uesrEventCheer.Setup( eventCheer );

			if( renewExpiredAt )
			{
				_uesrEventCheer.ChangeRemainingTime();
			}
		}
		else
		{
			_uesrEventCheer.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// PUサイクリング応援情報を更新する
	/// </summary>
	protected void SetCyclingGoldStage( TeamEventCheerLargeData eventCheer )
	{
		if( eventCheer != null )
		{
			var renewExpiredAt = _cyclingGoldStage.expiredAt != null
				&& _cyclingGoldStage.expiredAt != eventCheer.expiredAt
				;

			_cyclingGoldStage.Setup( eventCheer );

			if( renewExpiredAt )
			{
				_cyclingGoldStage.ChangeRemainingTime();
			}
		}
		else
		{
			_cyclingGoldStage.gameObject.SetActive( false );
		}
	}
}
