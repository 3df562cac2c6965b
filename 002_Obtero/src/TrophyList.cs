/*
 * Fills a list with trophy rows, either player or team trophies, and passes a tapped row's data
 * out through one of two events. Each SetUp starts a coroutine that clears the list, waits one
 * frame, and adds one TrophyListItem per entry without repositioning. It then repositions once,
 * and every row reports taps to OnSelectHook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using Obtero.Models.Data;


public class TrophyList : ListContainerBase
{
	public delegate void OnSelectPlayerTrophy( PlayerTrophyLargeData playerTrophy );
	public event OnSelectPlayerTrophy onSelectPlayerTrophy;

	public delegate void OnSelectTeamTrophy( TeamTrophyLargeData teamTrophy );
	public event OnSelectTeamTrophy onSelectTeamTrophy;

	public override void Awake()
	{
		base.Awake();
		// The scene file gave the list its item prefab.
		SetListItemPrefab( Resources.Load<TrophyListItem>( "TrophyListItem" ) );
	}

	public void SetUp( List<PlayerTrophyLargeData> playerTrophies )
	{
		StartCoroutine( CoSetUp( playerTrophies ) );
	}

	IEnumerator CoSetUp( List<PlayerTrophyLargeData> playerTrophies )
	{
		Clear();

		yield return 0;

		// Rows are created with reposition off, leaving layout to the single Reposition call after
		// the loop; an empty list just ends up cleared.
		foreach ( var playerTrophy in playerTrophies )
		{
			CreateListItem<TrophyListItem>( reposition:false )
				.SetUp( playerTrophy, OnSelectHook );
		}

		Reposition( false, true );
	}

	public void SetUp( List<TeamTrophyLargeData> teamTrophies )
	{
		StartCoroutine( CoSetUp( teamTrophies ) );
	}

	IEnumerator CoSetUp( List<TeamTrophyLargeData> teamTrophies )
	{
		Clear();

		yield return 0;

		foreach ( var teamTrophy in teamTrophies )
		{
			CreateListItem<TrophyListItem>( reposition:false )
				.SetUp( teamTrophy, OnSelectHook );
		}

		Reposition( false, true );
	}

	/// <summary>
	/// The player event takes precedence when both have handlers, and the team event is raised only
	/// when the player one has none. The as cast gives null if the row holds the other kind of
	/// trophy.
	/// </summary>
	void OnSelectHook( object obj )
	{
		if ( onSelectPlayerTrophy != null )
		{
			onSelectPlayerTrophy( obj as PlayerTrophyLargeData );
		}
		else if ( onSelectTeamTrophy != null )
		{
			onSelectTeamTrophy( obj as TeamTrophyLargeData );
		}
	}
}
