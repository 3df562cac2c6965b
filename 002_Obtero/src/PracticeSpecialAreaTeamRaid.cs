/*
 * Adds one list entry per team multi raid in the practice state and registers a single handler for
 * them. On selection, an expired raid gets a dialog that passes on the list reload callback.
 * Otherwise the raid's details are fetched, and the caller is asked to move to the raid scene only
 * if the raid still exists after the fetch.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;


public class PracticeSpecialAreaTeamRaid : PracticeSpecialAreaItemBase
{
	public static void AddAreaItem(List<PracticeListAreaItemBase.AreaItemParam> areaItemParams, Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase> specialAreas)
	{
		PracticeState state = PracticeService.New ().GetState();

		foreach (TeamMultiRaidLargeData teamMultiRaid in state.teamMultiRaids) 
		{
			// Each raid becomes its own entry, so an empty raid list adds no entries, but the
			// handler is still registered.
			PracticeListAreaItemBase.AreaItemParam areaItemParam = new PracticeListAreaItemBase.AreaItemParam (teamMultiRaid);
			areaItemParams.Add (areaItemParam);
		}

		specialAreas.Add(PracticeListAreaItemBase.AreaItemType.TeamRaid, new PracticeSpecialAreaTeamRaid ());
	}


	public override void OnSelectArea(ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, Action reloadCurrentAreaList)
	{
		// The explicit cast throws if val holds another type; a null val only logs an error.
		TeamMultiRaidLargeData teamMultiRaid = (TeamMultiRaidLargeData)toggleParam.val;
		if (teamMultiRaid == null)
		{
			UnityEngine.Debug.LogError ("沒有找到檔案。");
			return;
		}

		if (teamMultiRaid.IsExpired ())
		{
			// プレイ済みだが、イベントが終了してしまった
			// 「イベントが終了してしまったよ」という文言と、「チームで倒そう！」のタイトルを表示し、
			// okを押したら本scene内表示を更新する
			string title = Localization.instance.Get ("practice_list_team_multi_raid_expired_title");
			SystemMessageManager.Instance.OpenDialog (
				string.Format(title, teamMultiRaid.multiRaid.name), 
				Localization.instance.Get ("practice_list_team_multi_raid_expired_message"),
				SystemMessageManager.DialogButtonType.Ok,
				null,
				SeId.Button,
				SystemMessageManager.DialogButtonType.None,
				null,
				SeId.Button,
				reloadCurrentAreaList);
		}
		else
		{
			GoRaidBattle (teamMultiRaid, onSuccess, reloadCurrentAreaList);
		}
	}


	private void GoRaidBattle(TeamMultiRaidLargeData teamMultiRaid, SuccessDelegate onSuccess, System.Action reloadCurrentAreaList)
	{
		RaidTeamState teamMultiState = RaidTeamService.New ().GetState ();
		// The selected raid is stored before Detail, and the success callback treats a null value
		// here as the raid having been removed.
		teamMultiState.teamMultiRaid = teamMultiRaid;

		RaidTeamService.New ().Detail (teamMultiRaid.eventId,
			()=>{
				// サーバからデータが消える時がある　teamMultiRaidDataがnull
				// 「かかれ！」→選択　ここでサーバ側データが終了してしまう前にデータを取得してしまい、選択時にサーバからデータが消える
				// 「勝負を終了した」という文言と、「チームで倒そう！」のタイトルを表示し、okを押したら本scene内表示を更新する
				if(teamMultiState.teamMultiRaid == null)
				{
					// The title uses the raid passed in, since the one in the state is null at
					// this point.
					SystemMessageManager.Instance.OpenDialog (string.Format(Localization.instance.Get ("team_multi_raid_could_not_find_title"), teamMultiRaid.multiRaid.name), 
						Localization.instance.Get ("team_multi_raid_could_not_find_message"),
						SystemMessageManager.DialogButtonType.Ok,
						null,
						SeId.Button,
						SystemMessageManager.DialogButtonType.None,
						null,
						SeId.Button,
						reloadCurrentAreaList);
				}
				else if (onSuccess != null)
				{
					onSuccess(PracticeListScene.NextSceneType.Raid);
				}
			},
			(metadata)=>
			{
				// On failure the error goes to the shared handler and onSuccess is not called.
				SystemMessageManager.Instance.HandleError (metadata);
			});
	}
}
