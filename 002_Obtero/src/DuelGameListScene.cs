using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models.Data;

/// <summary>
/// The list of the duel tournament's games, which DuelTournamentTimer changes to: the previous game,
/// then the games to come, a row each; the next game's row is marked, the list opens on the row at
/// gamelistLastSelectIndex, and a row's tap plays its game.
/// </summary>
public class DuelGameListScene : SceneRoot
{
	[SerializeField]
	private UIGrid _grid;

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the back button
		WireTaps("OnBackClick");
	}

	public override void InitAsync(Action onComplete)
	{
		var state = DuelLogic.GetState();
		DuelServiceGenerated.New().GameList(state.eventId.Value, null, (npcTeam, win, loss, draw, previousDuelGame, duelGames, duelPoints) => {
			var games = new List<DuelGameLargeData>(duelGames);
			if (previousDuelGame != null) games.Insert(0, previousDuelGame);
			for (int i = 0; i < games.Count; i++) {
				// The scene file placed a row for each game, its index set.
				var item = NGUITools.AddChild(_grid.gameObject, Resources.Load<GameObject>("DuelGameListItem")).GetComponent<DuelGameListItem>();
				item.name = "DuelGameListItem" + i; item.index = i;
				var game = games[i];
				item.Setup(npcTeam, game, duelPoints.Find(p => p.duelPhase == game.duelPhase), state.nextGameData != null && game.duelPhase == state.nextGameData.duelPhase);
			}
			_grid.Reposition();
			// The list opens on the selected game: its row is moved to where the first row stands.
			_grid.transform.localPosition = Vector3.left * _grid.cellWidth * state.gamelistLastSelectIndex;
			base.InitAsync(onComplete);
		}, meta => {
			base.InitAsync(onComplete);
			DuelLogic.HandleError(meta);
		});
	}

	private void OnBackClick()
	{
		SceneManager.Instance.BackScene();
	}

	public override void OnAndroidBackButton()
	{
		OnBackClick();
	}
}
