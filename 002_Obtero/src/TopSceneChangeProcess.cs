/*
 * Chooses where the top scene goes next by testing conditions in a fixed priority order and acting
 * only on the first one that holds. A pending extra incentive or a collaboration code clears the
 * reserved scene and switches scenes at once, without history. The tutorial and resume branches
 * discard the reserved scene and act inside its completion callback. Only the final fallback goes
 * through ChangeToReservedScene. The caller supplies both the scene-change handler and the resume
 * handler.
 */
using System;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;

public static class TopSceneChangeProcess
{
	public enum ResumeScene
	{
		/// <summary>
		/// Starts at 1, so the default value 0 is not a member. The members count up from there,
		/// which makes Dungeon 8.
		/// </summary>
		Practice = 1,
		RaidTeam,
		Fishing,
		Showdown,
		Corps,
		Duel,
		Cycling,
		Dungeon,
	}

	public delegate void ChangeSceneDelegate(Type nextScene, bool isAddHistory, object sceneParam = null);

	public delegate void ResumeDelegate(ResumeScene resumeScene);

	// 遷移を開始する
	public static void StartProcess(ChangeSceneDelegate onChangeScene, ResumeDelegate onResumeGame)
	{
		// Extra incentiveの受け取り
		if (MyUserData.Instance.headIncentiveId > 0)
		{
			Singleton<LazySceneChanger>.Instance.ClearReservedScene();
			onChangeScene(typeof(ExtraIncentiveScene), false);

		}
		// キックアウト
		else if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamKickout) ||
			MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FarmKickout) ||
			MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FarmExpiredKickout))
		{
			// Logs only the FarmKickout test, so it can print False when TeamKickout or
			// FarmExpiredKickout caused this branch.
			UnityEngine.Debug.Log("TutorialPhase: " +
				MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FarmKickout));
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onChangeScene(typeof(RegisterTeamKickoutScene), true);
			});
		}
		// チュートリアルゲーム
		else if (MyUserData.Instance.IsInGameTutorial())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				// Two tutorial requests run one after the other, and the second uses the main
				// player's fielding position. TownScene opens only after both succeed; a failure
				// in either goes to HandleError and the scene does not change.
				TutorialServiceGenerated.New().TutorialGameConstJson(() =>
				{
					TutorialServiceGenerated.New().TutorialGameAltJson(MyUserData.Instance.mainPlayer.fieldingPositionType, () =>
					{
						onChangeScene(typeof(TownScene), true);
					},
					meta =>
					{
						Singleton<SystemMessageManager>.Instance.HandleError(meta);
					});
				},
				meta =>
				{
					Singleton<SystemMessageManager>.Instance.HandleError(meta);
				});
			});

		}
		// チュートリアルガチャ
		else if (MyUserData.Instance.IsInGachaTutorial())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onChangeScene(typeof(TownScene), true);
			});
		}
		// チュートリアルが終わっていない
		else if (!MyUserData.Instance.IsPassedTutorial())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onChangeScene(typeof(MyPageScene), true);
			});
		}
		// 拡張コンバートチュートリアル
		else if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert))
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				// The convert and attach phases share this request but end in different scenes:
				// TownScene here, TrainingRoomTopScene for the attach phase.
				TutorialServiceGenerated.New().TutorialExtensionJson(() =>
				{
					onChangeScene(typeof(TownScene), true);
				}, Singleton<SystemMessageManager>.Instance.HandleError);
			});

		}
		// 拡張装備チュートリアル
		else if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				TutorialServiceGenerated.New().TutorialExtensionJson(() =>
				{
					onChangeScene(typeof(TrainingRoomTopScene), true);
				}, Singleton<SystemMessageManager>.Instance.HandleError);
			});

		}
		// コラボ紐付けをするか
		else if (!string.IsNullOrEmpty(MyUserData.Instance.collaborationCode))
		{
			// Reaches the same scene as the incentive branch at the top, but only after every
			// tutorial check has passed.
			Singleton<LazySceneChanger>.Instance.ClearReservedScene();
			onChangeScene(typeof(ExtraIncentiveScene), false);
		}
		// Practice中だった
		else if (PracticeServiceGenerated.New().RestoreStateFromResumeData())
		{
			// Each RestoreStateFromResumeData call runs only if every earlier one returned false.
			// The order Practice, RaidTeam, Fishing, Showdown, Corps, Duel, Cycling, Dungeon
			// therefore decides which interrupted mode wins.
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.Practice);
			});
		}
		// RaidTeam中だった
		else if (RaidTeamServiceGenerated.New().RestoreStateFromResumeData())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.RaidTeam);
			});
		}
		// Fishing中だった
		else if (FishingLogic.RestoreStateFromResumeData())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.Fishing);
			});
		}
		// Showdown中だった
		else if (TeamShowdownLogic.RestoreStateFromResumeData())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.Showdown);
			});
		}
		// Corps中だった
		else if (CorpsLogic.RestoreStateFromResumeData())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.Corps);
			});
		}
		// Duel中だった
		else if (DuelLogic.RestoreStateFromResumeData())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.Duel);
			});
		}
		// Cycling 中だった
		else if (CyclingLogic.RestoreStateFromResumeData())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.Cycling);
			});
		}
		// Dungeon 中だった
		else if (DungeonLogic.RestoreStateFromResumeData())
		{
			Singleton<LazySceneChanger>.Instance.DiscardReservedScene(() =>
			{
				onResumeGame(ResumeScene.Dungeon);
			});
		}
	
		
		// 通常起動の場合
		else
		{
			// Normal start: nothing above applies, so the reserved scene is used, with a callback
			// that opens MyPageScene.
			Singleton<LazySceneChanger>.Instance.ChangeToReservedScene(true, () =>
			{
				onChangeScene(typeof(MyPageScene), true);
			});
		}
	}
}
