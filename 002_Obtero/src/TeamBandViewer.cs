/*
 * Shows a team band's holder name in a window while the band is valid. Expiry comes from the
 * RemainingTimeViewer base, and an expired band slides out and hides the object.
 */
using Obtero.Models;
using Obtero.Models.Data;
using UnityEngine;
using Obtero.Common;

/// <summary>
/// チームバンド表示 (Windowに貼る)
/// </summary>
public class TeamBandViewer : RemainingTimeViewer
{
	[SerializeField]
	UILabel _playerName ;
	
	public virtual void Setup( TeamBandDetailData teamBand )
	{
		System.Nullable<System.DateTime> expiredAt = null ;
		if( teamBand != null ) {
			expiredAt = teamBand.expiredAt ;
		}
		base.Setup( expiredAt ) ;
		
		bool isStillValid = !isExpired ;
		if( isStillValid ) {
			if( _playerName != null ) {
				// The current user's own band shows the name of their main player.
				PlayerLargeData player = ( teamBand.userId == MyUserData.Instance.id ) ? MyUserData.Instance.mainPlayer : teamBand.player ;
				_playerName.text = player.name ;
			}
			this.enabled = true ;
		} else {
			if( _slideInOut != null ) {
				_slideInOut.SlideOut( true ) ;
			}
		}
		gameObject.SetActive( isStillValid ) ;
	}
}
