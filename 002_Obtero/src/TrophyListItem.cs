/*
 * One trophy row: either data type is wrapped with the tap callback into a ListItemParam, handed
 * to the base, and then pushed into the icon.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;


public class TrophyListItem : ListItemBase
{
	[SerializeField]
	private TrophyIcon _trophyIcon;

	public void SetUp( PlayerTrophyLargeData playerTrophy, System.Action<object> callback )
	{
		SetUp( new ListItemParam( playerTrophy, callback ) );
	}

	public void SetUp( TeamTrophyLargeData teamTrophy, System.Action<object> callback )
	{
		SetUp( new ListItemParam( teamTrophy, callback ) );
	}

	public override void SetUp( ListItemParam listItemParam )
	{
		base.SetUp( listItemParam );

		UpdateListItem();
	}

	/// <summary>
	/// Chooses the icon property by the runtime type of the stored value; a null param or any other
	/// type leaves the icon as it was.
	/// </summary>
	void UpdateListItem()
	{
		if ( listItemParam == null )
		{
			return;
		}

		if ( listItemParam.val is PlayerTrophyLargeData )
		{
			_trophyIcon.playerTrophyData = listItemParam.val as PlayerTrophyLargeData;
		}
		else if ( listItemParam.val is TeamTrophyLargeData )
		{
			_trophyIcon.teamTrophyData = listItemParam.val as TeamTrophyLargeData;
		}
	}
}
