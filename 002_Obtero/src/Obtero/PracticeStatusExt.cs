/*
 * Defines practice status values and builds the lock message shown for a practice. GetPractice and
 * GetLockedInfo both get the practice state from a new PracticeServiceGenerated instance and look
 * up the practice by id; GetLockedInfo also reads the practice's area status and area data. For a
 * Locked status, the message comes from an event explanation first, then a player-rank unlock
 * condition, then a generic event text. An unlocked practice whose area is not open shows the
 * area's time window, and any other case gets a generic message.
 */
using Beltelio.Util;
using Obtero.Models.Data; 
using Obtero.Models.State;
using Obtero.Service;

namespace Obtero
{
    public static class PracticeStatusExt
    {
		#region enum Status
		/// <summary>
		/// The explicit values start at 1; Locked is the value GetLockedInfo tests for.
		/// </summary>
		public enum Status
		{
			New			=	1,
			Untouched	=	2,
			Played		=	3,
			Failed		=	4,
			Locked		=	5,		
		}
        #endregion

		#region
		/// <summary>
		/// Title and message start empty, so a field that is not set is never null.
		/// </summary>
		public class LockedInfo
		{
			public string title;
			public string message;

			public LockedInfo()
			{
				title   = string.Empty;
				message = string.Empty;
			}
		}
        #endregion

		public static PracticeLargeData GetPractice( this PracticeStatusEntity practiceStatus )
        {
            return PracticeServiceGenerated.New( ).GetState( ).GetPracticeData( practiceStatus.practiceId );
        }
        
		/// <summary>
		/// 表示用のロック状態を取得します
		/// </summary>
        public static LockedInfo GetLockedInfo( this PracticeStatusEntity practiceStatus )
        {
			PracticeState practiceState = PracticeServiceGenerated.New( ).GetState( );

			PracticeLargeData practice 	 = practiceState.GetPracticeData( practiceStatus.practiceId );
			AreaStatusDataEntity area   = practiceState.GetAreaStatus( practice.areaId );
			AreaLargeData areaLargeData = practiceState.GetAreaData( practice.areaId );

			bool IsLocked 		= ( practiceStatus.status == PracticeStatusExt.Status.Locked );
			bool IsOpenDateTime = area.IsOpen( );

			LockedInfo lockedMessage = null;
			
			if ( IsLocked ) {
				if ( areaLargeData.isEvent ) {
					// まず、Explanationを探す
					var explanationLargeData = practiceState.GetEventPracticeUnlockExplanation( practice.id );
					if ( explanationLargeData != null ) {
						lockedMessage = new LockedInfo();
						lockedMessage.title		= Localization.instance.Get( "practice_lock_title" );
						lockedMessage.message	= explanationLargeData.explanation;
					}
				}
				
				// なかったら、ランク情報を調べる
				if ( lockedMessage == null ) {
					var	unlockCondition = practice.GetPracticeUnlockCondition( );
					if ( unlockCondition != null ) {
						lockedMessage = new LockedInfo();
						lockedMessage.title		= Localization.instance.Get( "practice_lock_title" );
						lockedMessage.message	= Localization.instance.Get( "practice_lock_rank_message" );
						// The localized rank message is a format string; its first placeholder
						// receives the required player rank.
						lockedMessage.message	= string.Format( lockedMessage.message, unlockCondition.playerRank );	
							
					} else {
						lockedMessage = new LockedInfo();
						lockedMessage.title		= Localization.instance.Get( "practice_lock_title" );
						lockedMessage.message	= Localization.instance.Get( "practice_lock_event_message" );
					}
				}
			} else if ( ! IsOpenDateTime ) {
				string startAtText = string.Empty;
				string endAtText   = string.Empty;
				// If the area data starts and ends on today's date, only the times are shown;
				// otherwise the month and day are included.
				if ( areaLargeData.startAt.Date == areaLargeData.endAt.Date &&
					areaLargeData.startAt.Date == DateTimeUtil.Now.Date ) {
					// The date check uses the area data, but the printed times come from the area
					// status entity.
					startAtText = area.startAt.ToString( "HH:mm" );
					endAtText = area.endAt.ToString( "HH:mm" );
				} else {
					startAtText = area.startAt.ToString( "MM/dd HH:mm" );
					endAtText = area.endAt.ToString( "MM/dd HH:mm" );
				}

				lockedMessage = new LockedInfo();
				lockedMessage.title		= Localization.instance.Get( "practice_special_lock_title" );
				lockedMessage.message	= Localization.instance.Get( "practice_special_lock_message" );
				// Placeholder 0 takes the start text and placeholder 1 takes the end text.
				lockedMessage.message	= string.Format( lockedMessage.message, startAtText, endAtText );

			} else {
				// Reached when the practice is neither locked nor outside its area's open time;
				// this case uses the generic other message.
				lockedMessage = new LockedInfo();
				lockedMessage.title		= Localization.instance.Get( "practice_lock_title" );
				lockedMessage.message	= Localization.instance.Get( "practice_lock_other_message" );
			}
			
			return lockedMessage;
        }
    }
}
