using System;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// Chooses the league whose ability cap a player's growth is locked at: the leagues whose cap the
/// player has not passed yet, each with its cap. Choosing one reports it and closes the window;
/// closing reports that too.
/// </summary>
public class GrowthLockSelectLeagueWindow : WindowSceneRoot
{
	private class Param
	{
		public ProfilePlayerDetailPlayerData player;
		public Action<int> onSelect;
		public Action onClose;
	}

	[SerializeField]
	private ListContainer _leagueList;

	private Param _param;

	public static void Open(ProfilePlayerDetailPlayerData player, Action<int> onSelect, Action onClose)
	{
		var param = new Param();
		param.player = player;
		param.onSelect = onSelect;
		param.onClose = onClose;
		Beltelio.Singleton<SceneManager>.Instance.AddScene<GrowthLockSelectLeagueWindow>(null, param);
	}

	public override void Awake()
	{
		base.Awake();
		// as the prefab held: the league list's row prefab; and wired: the close button
		_leagueList.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
		WireTaps("OnTapClose");
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		_param = sceneParam as Param;
		_leagueList.Clear();
		if (_param == null)
		{
			return;
		}
		int totalAbility = _param.player != null ? _param.player.GetTotalAbility() : 0;
		var items = new List<ListItemParam>();
		foreach (LeagueMinimumData league in MasterDataManager.leagues)
		{
			if (league.maxTotalAbility >= totalAbility)
			{
				items.Add(new TextListItem.TextListItemParam(
					string.Format("{0} ({1})", league.name, league.maxTotalAbility), OnSelectLeague, league.id));
			}
		}
		_leagueList.Set<TextListItem>(items, true);
	}

	private void OnSelectLeague(object val)
	{
		if (_param != null && _param.onSelect != null && val is int)
		{
			_param.onSelect((int)val);
		}
		Close();
	}

	private void OnTapClose()
	{
		Close();
	}

	public override bool TryClose()
	{
		OnTapClose();
		return true;
	}

	protected override void OnClose()
	{
		base.OnClose();
		if (_param != null && _param.onClose != null)
		{
			var onClose = _param.onClose;
			_param.onClose = null;
			onClose();
		}
	}
}
