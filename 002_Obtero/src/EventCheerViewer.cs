/*
 * Shows a team cheer's ratio, and the cheering player's name when a name label is assigned, until
 * the cheer expires; after that it slides out when a slider is set and deactivates itself.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;

public class EventCheerViewer : RemainingTimeViewer
{
	[SerializeField]
	private NumberImage _cheerNumber;
	[SerializeField]
	private UILabel _playerName;

	public void Setup(TeamEventCheerLargeData cheerData)
	{
		DateTime? expiredAt = null;
		if (cheerData != null)
		{
			expiredAt = cheerData.expiredAt;
		}
		Setup(expiredAt);

		// これから報告時間として表示するかどうか
		bool isShow = !isExpired;

		if (isShow)
		{
			if (_playerName != null)
			{
				// The signed-in user's own cheer takes its name from their main player, while
				// other users' cheers read it from the detail subtype's player.
				var player = (cheerData.userId == MyUserData.Instance.id ?
					MyUserData.Instance.mainPlayer :
					((TeamEventCheerDetailData)cheerData).player);
				_playerName.text = (player != null ? player.name : string.Empty);
			}
			var cheerRatio = (int)cheerData.ratio;
			_cheerNumber.SetNumber(cheerRatio);
		}
		else if (_slideInOut != null)
		{
			_slideInOut.SlideOut();
		}

		if (gameObject != null)
		{
			gameObject.SetActive(isShow);
		}
	}
}
