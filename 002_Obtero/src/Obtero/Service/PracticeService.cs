/*
 * Runs the client side of a practice (board-style training) session against the backend and keeps
 * its progress in a shared PracticeState held by StateManager. A run goes SetPractice,
 * PrepareStart, Start, then any number of ConsumeCard and GetCard calls, then Complete or
 * Gameover; each API method sends a request through ApplicationLogic and, on success, copies the
 * response into the state and into the MyUserData singleton before calling the caller's callback.
 * After each key step a resume file is saved so an interrupted run can be rebuilt with
 * RestoreStateFromResumeData and ResumeInfo. Card requests carry a connection id so a request the
 * server already handled can be answered from the stored result instead of being sent again.
 * SendPracticeEvent writes analytics events at the start and the end of a run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using GalleTec;

namespace Obtero.Service
{
	public class PracticeService : PracticeServiceGenerated
	{
		/// <summary>
		/// UserPracticeプレイ状態を管理するStateを返します。
		/// Stateが無い場合は作成されます。
		/// </summary>
		public virtual PracticeState GetState()
		{
			// Every other method here reaches the state through this call, so they may treat the
			// returned state as non-null.
			PracticeState state = StateManager.Instance.GetState<PracticeState>();
			if (state == null)
			{
				state = new PracticeState();
				StateManager.Instance.SetState(state);
			}
			return state;
		}

		/// <summary>
		/// State情報を削除
		/// イベントから遷移してきた場合にイベント情報を残し、それ以外のStateを削除する
		/// </summary>
		public void SafeClear()
		{
			// This reference is taken before Clear so the two event fields can be read from the
			// old state afterwards.
			PracticeState practiceState = GetState();
			Clear();
			// GetState is called again so the copied fields land on whatever state is current
			// after the clear; GetState creates a new one if none is registered.
			PracticeState newPracticeState = GetState();
			newPracticeState.eventUnlockPractices = practiceState.eventUnlockPractices;
			newPracticeState.eventPracticeUnlockStory = practiceState.eventPracticeUnlockStory;
		}

		/// <summary>
		/// State情報を削除
		/// </summary>
		public void Clear()
		{
			// Called with no error, DeleteResumeData always deletes the file.
			// StateManager.Instance.Clear is called as a whole, not only for PracticeState.
			DeleteResumeData();
			StateManager.Instance.Clear();
		}

		/********************************** API **********************************/

		/// <summary>
		/// プラクティスマップマスターの一覧取得
		/// </summary>
		public override void List(OnSuccessList onSuccess, OnFailure onFailure)
		{
			PracticeListRequest request = new PracticeListRequest();
			ApplicationLogic.Instance.Execute(request, metadata =>
			{
				if (metadata.isSuccess)
				{
					PracticeListResponse response = metadata.backendResult.responseObject.GetContent<PracticeListResponse>();
					PracticeState state = GetState();
					state.areas = response.areas;
					state.practices = response.practices;

					// Raid data is written both to the user singleton and to the practice state,
					// so both hold the same reference after the call.
					MyUserData.Instance.teamMultiRaids = response.teamMultiRaids;
					state.teamMultiRaids = response.teamMultiRaids;

					state.teamMultiRaidAttackedPlayers = response.teamMultiRaidAttackedPlayers;
					state.fishingPracticeData = response.fishingPractice;
					state.showdownPracticeData = response.showdownPractice;
					state.corpsPracticeData = response.corpsPractice;
					state.duelPracticeData = response.duelPractice;
					state.meteorPracticeData = response.meteorPractice;
					state.dungeonPracticeData = response.dungeonPractice;

					// This is reset first so that a response without corpsPractice leaves no boss
					// from an earlier list call.
					MyUserData.Instance.teamCorpsRaidBoss = null;
					if (response.corpsPractice != null)
					{
						MyUserData.Instance.teamCorpsRaidBoss = response.corpsPractice.teamCorpsRaidEnemy;
					}

					// User and player area statuses are merged into one list of the shared base
					// type, user entries first; a null source list is skipped.
					List<AreaStatusDataEntity> areaStatuses = new List<AreaStatusDataEntity>();
					if (response.userAreas != null)
					{
						foreach (UserAreaLargeData uAreaStatus in response.userAreas)
						{
							areaStatuses.Add(uAreaStatus);
						}
					}
					if (response.playerAreas != null)
					{
						foreach (PlayerAreaLargeData pAreaStatus in response.playerAreas)
						{
							areaStatuses.Add(pAreaStatus);
						}
					}
					state.areaStatuses = areaStatuses;

					// Player practice statuses come first in the merged list, then user practice
					// statuses.
					List<PracticeStatusEntity> practiceStatuses = new List<PracticeStatusEntity>();
					foreach (PlayerPracticeLargeData pPracticeStatus in response.playerPractices)
					{
						practiceStatuses.Add(pPracticeStatus);
					}
					foreach (UserPracticeLargeData uPracticeStatus in response.userPractices)
					{
						practiceStatuses.Add(uPracticeStatus);
					}
					state.practiceStatuses = practiceStatuses;

					state.eventPracticeUnlockExplanations = response.eventPracticeUnlockExplanations;

					state.teamBand = response.teamBand;
					MyUserData.Instance.teamBand = response.teamBand;
					state.teamEventCheers = response.teamEventCheers;
					MyUserData.Instance.teamEventCheers = response.teamEventCheers;
					state.userEventCheers = response.userEventCheers;
					MyUserData.Instance.userEventCheers = response.userEventCheers;
					state.teamMultiRaidComboRatio = response.teamMultiRaidComboRatio;

					state.sortedPlayerIds = response.sortedPlayerIds;

					// onSuccess may be null here, but onFailure is called as given.
					if (onSuccess != null)
					{
						onSuccess();
					}
				}
				else
				{
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// マップの詳細情報取得
		/// </summary>
		public override void Detail(int practiceId, long playerId, OnSuccessDetail onSuccess, OnFailure onFailure)
		{
			PracticeDetailRequest request = new PracticeDetailRequest();
			request.parameters.Add("practice_id", practiceId);
			request.parameters.Add("player_id", playerId);
			ApplicationLogic.Instance.Execute(request, metadata =>
			{
				if (metadata.isSuccess)
				{
					PracticeDetailResponse response = metadata.backendResult.responseObject.GetContent<PracticeDetailResponse>();
					PracticeState state = GetState();
					state.userFacilities = response.userFacilities;
					state.pairTrainingPlayers = response.pairTrainingPlayers;

					if (onSuccess != null)
					{
						onSuccess();
					}
				}
				else
				{
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// プラクティスゲームのコマンド入力開始前処理(プラクティスマッププレイ時にプレイヤーに熱意を消費させる)
		/// </summary>
		public override void PrepareStart(int practiceId, long playerId, List<long> userFacilityIds, long? pairTrainingUserId, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
		{
			PracticePrepareStartRequest request = new PracticePrepareStartRequest();
			request.parameters.Add("practice_id", practiceId);
			request.parameters.Add("player_id", playerId);
			request.parameters.Add("user_facility_ids", userFacilityIds);
			// The pair_training_user_id key is added only when an id is given, so solo play sends
			// no such parameter.
			if (pairTrainingUserId.HasValue)
			{
				request.parameters.Add("pair_training_user_id", pairTrainingUserId);
			}
			ApplicationLogic.Instance.Execute(request, metadata =>
			{
				if (metadata.isSuccess)
				{
					// Response -> ResponseState
					PracticePrepareStartResponse response = metadata.backendResult.responseObject.GetContent<PracticePrepareStartResponse>();
					// The state is filled before SendPracticeEvent runs, because the start event
					// reads state.practice and sets state.practiceType.
					OnPrepareStartSuccess(response, playerId);
					SendPracticeEvent("0", practiceId);

					onSuccess();
				}
				else
				{
					OnPrepareStartFailure(metadata);
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Resets the per-run counters and copies the server's limits into the state. SetPractice
		/// must already have run, since state.practice.diceCount is read, and the player id must be
		/// one that MyUserData can look up, because its bonus and cap are read from it.
		/// </summary>
		public void OnPrepareStartSuccess(PracticePrepareStartResponse content, long playerId)
		{
			PracticeState state = GetState();

			state.practiceToken = content.practiceToken;
			state.expiredAt = content.expiredAt;
			state.player = MyUserData.Instance.GetPlayer(playerId);
			state.completeStory = content.completeStory;
			state.growthLockMaxTotalAbilityStory = content.growthLockMaxTotalAbilityStory;
			state.maxTotalAbilityStories = content.maxTotalAbilityStories;
			state.upperAbilityStories = content.upperAbilityStories;
			state.bonusUpperAbility = state.player.GetUpperAbilityBonus();
			state.capAbility = content.capAbility;
			state.capAbilityStory = content.capAbilityStory;
			state.capLeagueTotalAbility = GetCapLeagueTotalAbility(state.player);
			state.capLeagueTotalAbilityStory = content.capLeagueTotalAbilityStory;
			state.squareDataList = content.squares;
			state.gotCoin = 0;
			state.lastStoppedSquareIndex = 0;
			// The remaining dice count starts from the dice count of the practice chosen by
			// SetPractice.
			state.remainDiceCount = state.practice.diceCount;
			state.nextDotsList = new List<int>();
			// Random.Next has an exclusive upper bound, so the first queued roll is a die face
			// from 1 to 6.
			state.nextDotsList.Add(new System.Random().Next(1, 7));
			state.maxPlayerFriendship = content.maxPlayerFriendship;
			state.facilityExperiencePoint = content.facilityExperiencePoint;
			state.firstGameItemExpUpStory = content.tutorialStoryInfo;
			state.gameItemExperienceUpTimes = 0;
			state.gameItemExperiencePointDisabledStory = content.gameItemExperiencePointDisabledStory;
			state.gameItemExperiencePointCompletedStory = content.gameItemExperiencePointCompletedStory;
			state.teamBand = content.teamBand;
			MyUserData.Instance.teamBand = content.teamBand;
			state.teamEventCheers = content.teamEventCheers;
			MyUserData.Instance.teamEventCheers = content.teamEventCheers;
			if (content.practiceRaidInfo != null)
			{
				// raidLevel is written only when raid info is present; otherwise it keeps whatever
				// value the state already had.
				state.raidLevel = content.practiceRaidInfo.userRaid.raidData.level;
			}
			state.completeCollectionTasks = CollectionLogic.Instance.GetAllCompleteTasks();
			state.selectedUserFacilityIds = null;
			// メインストーリーを自動再生するので現在のSceneを引き継がない
			state.practiceListCurrentScene = null;

			// The initial snapshot is saved before the regular resume data; both writes are
			// handled by PracticeState.
			SaveResumeInitialData();
			SaveResumeData();
		}

		/// <summary>
		/// Walks the leagues from the beginner league and takes the maxTotalAbility of the first
		/// one the player's total ability is below, then caps it by the player's own maximum. When
		/// the player has already reached that maximum, the maximum with bonus is used instead.
		/// Example: with a total of 350 and leagues capped at 300, 500 and 800, the league value is
		/// 500; a player maximum of 450 gives min(500, 450) = 450. If no league is above the total,
		/// the league value stays int.MaxValue and only the player maximum applies.
		/// </summary>
		private int GetCapLeagueTotalAbility(PlayerLargeData playerData)
		{
			int ability = int.MaxValue;
			int total = playerData.GetTotalAbility();
			for (LeagueMinimumData league = MasterDataManager.GetBeginnerLeague(); league != null; league = league.GetNextLeagueData())
			{
				if (total < league.maxTotalAbility)
				{
					ability = league.maxTotalAbility;
					break;
				}
			}
			int maxTotalAbilty = playerData.GetMaxTotalAbility();
			if (maxTotalAbilty <= total)
			{
				maxTotalAbilty = playerData.GetMaxTotalAbilityWithBonus();
			}
			ability = Mathf.Min(ability, maxTotalAbilty);
			return ability;
		}

		/// <summary>
		/// Does nothing, so resume data saved during PrepareStart is kept after a failure.
		/// </summary>
		public void OnPrepareStartFailure(Metadata metadata)
		{
		}

		/// <summary>
		/// プラクティスゲームのコマンド入力開始
		/// </summary>
		public override void Start(string practiceToken, Const.OSType osType, OnSuccessStart onSuccess, OnFailure onFailure)
		{
			PracticeStartRequest request = new PracticeStartRequest();
			request.parameters.Add("practice_token", practiceToken);
			// The OS type is sent as its integer value.
			request.parameters.Add("os_type", (int)osType);
			ApplicationLogic.Instance.Execute(request, metadata =>
			{
				if (metadata.isSuccess)
				{
					// Response -> ResponseState
					PracticeStartResponse response = metadata.backendResult.responseObject.GetContent<PracticeStartResponse>();
					OnStartSuccess(response);
					onSuccess();
				}
				else
				{
					OnStartFailure(metadata);
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Updates stamina and coins from the response and marks the run as started, then saves the
		/// resume data so that a restored run carries the started flag.
		/// </summary>
		public void OnStartSuccess(PracticeStartResponse content)
		{
			MyUserData.Instance.UpdatePhysical(content.currentPhysical, content.physicalUpdatedAt);
			MyUserData.Instance.coin = content.coin;

			GetState().started = true;

			SaveResumeData();
		}

		/// <summary>
		/// The resume file is deleted unless the error id is in the retained list kept by
		/// DeleteResumeData.
		/// </summary>
		public void OnStartFailure(Metadata metadata)
		{
			DeleteResumeData(metadata.error);
		}

		/// <summary>
		/// プラクティスゲームの終了
		/// </summary>
		public override void Gameover(string practiceToken, OnSuccessGameover onSuccess, OnFailure onFailure)
		{
			// This overload always does a full Clear on success.
			Gameover(practiceToken, false, onSuccess, onFailure);
		}

		public void Gameover(string practiceToken, bool isSafeClearState, OnSuccessGameover onSuccess, OnFailure onFailure)
		{
			PracticeGameoverRequest request = new PracticeGameoverRequest();
			request.parameters.Add("practice_token", practiceToken);
			ApplicationLogic.Instance.Execute(request, metadata =>
			{
				if (metadata.isSuccess)
				{
					// Response -> ResponseState
					PracticeGameoverResponse response = metadata.backendResult.responseObject.GetContent<PracticeGameoverResponse>();
					// The state is cleared before onSuccess runs, so the callback sees a fresh
					// state rather than the finished run.
					OnGameoverSuccess(response, isSafeClearState);
					onSuccess();
				}
				else
				{
					OnGameoverFailure(metadata);
					onFailure(metadata);
				}
			});
		}

		public void OnGameoverSuccess(PracticeGameoverResponse content, bool isSafeClearState = false)
		{
			if (content.userItems != null)
			{
				MyUserData.Instance.AddOrUpdateUserItem(content.userItems);
			}
			// With isSafeClearState the event unlock fields survive through SafeClear; otherwise
			// all states and the resume file are removed.
			if (isSafeClearState)
			{
				// プラクティスバトルのスキップなどの場合はState部分だけを初期化する
				// ゲームキャンペーン報酬などの情報が消えるため
				SafeClear();
			}
			else
			{
				Clear();
			}
		}

		public void OnGameoverFailure(Metadata metadata)
		{
			// A failed game over also clears all states; Clear deletes the resume file regardless
			// of the error.
			Clear();
		}

		/// <summary>
		/// プラクティスゲームの完了
		/// </summary>
		public void Complete(OnSuccessComplete onSuccess, OnFailure onFailure)
		{
			// Builds the Complete request from the running state: the coins gained, the gauge
			// increase for each of the seven ability types, consumed cards and collection items,
			// and the per-facility and per-game-item experience dictionaries turned into lists.
			// The list order follows the dictionaries' enumeration order.
			PracticeState state = GetState();
			string practiceToken = state.practiceToken;
			int coin = state.gotCoin;
			int powerGauge = state.GetIncreasedAbilityGauge(Const.AbilityType.Power);
			int meetGauge = state.GetIncreasedAbilityGauge(Const.AbilityType.Meet);
			int fieldingGauge = state.GetIncreasedAbilityGauge(Const.AbilityType.Fielding);
			int runGauge = state.GetIncreasedAbilityGauge(Const.AbilityType.Run);
			int velocityGauge = state.GetIncreasedAbilityGauge(Const.AbilityType.Velocity);
			int controlGauge = state.GetIncreasedAbilityGauge(Const.AbilityType.Control);
			int breakingBallGauge = state.GetIncreasedAbilityGauge(Const.AbilityType.BreakingBall);
			List<int> consumedCards = state.consumedCardIds;
			List<int> collectionItemIds = state.collectionItemIds;
			var facilityExperiences = new List<FacilityExperienceData>();
			foreach (KeyValuePair<long, int> entry in state.facilityGotExperiencePoint)
			{
				var facilityExperienceData = new FacilityExperienceData();
				facilityExperienceData.userFacilityId = entry.Key;
				facilityExperienceData.experiencePoint = entry.Value;
				facilityExperiences.Add(facilityExperienceData);
			}

			var gameItemExperiences = new List<GameItemExperienceData>();
			foreach (KeyValuePair<long, int> entry in state.userGameItemsGotExperiencePoint)
			{
				var gameItemExperienceData = new GameItemExperienceData();
				gameItemExperienceData.userGameItemId = entry.Key;
				gameItemExperienceData.experiencePoint = entry.Value;
				gameItemExperiences.Add(gameItemExperienceData);
			}

			Complete(practiceToken, coin, powerGauge, meetGauge, fieldingGauge, runGauge, velocityGauge, controlGauge, breakingBallGauge, consumedCards, collectionItemIds, facilityExperiences, gameItemExperiences, onSuccess, onFailure);
		}

		public override void Complete(string practiceToken, int coin, int powerGauge, int meetGauge, int fieldingGauge, int runGauge, int velocityGauge, int controlGauge, int breakingBallGauge, List<int> consumedCards, List<int> collectionItemIds, List<FacilityExperienceData> facilityExperiences, List<GameItemExperienceData> gameItemExperiences, OnSuccessComplete onSuccess, OnFailure onFailure)
		{
			PracticeState state = GetState();
			// The coin count from before completion is stored in the state; OnCompleteSuccess then
			// replaces MyUserData.coin with the server value.
			state.initialCoin = MyUserData.Instance.coin;
			PracticeCompleteRequest request = new PracticeCompleteRequest();
			request.parameters.Add("practice_token", practiceToken);
			request.parameters.Add("coin", coin);
			request.parameters.Add("power_gauge", powerGauge);
			request.parameters.Add("meet_gauge", meetGauge);
			request.parameters.Add("fielding_gauge", fieldingGauge);
			request.parameters.Add("run_gauge", runGauge);
			request.parameters.Add("velocity_gauge", velocityGauge);
			request.parameters.Add("control_gauge", controlGauge);
			request.parameters.Add("breaking_ball_gauge", breakingBallGauge);
			request.parameters.Add("consumed_cards", consumedCards);
			request.parameters.Add("collection_item_ids", collectionItemIds);
			request.parameters.Add("facility_experiences", facilityExperiences);
			request.parameters.Add("game_item_experiences", gameItemExperiences);
			// Only the excellent count is filled in the challenge info sent to the server.
			ChallengeResultLargeData challengeResultInfo = new ChallengeResultLargeData();
			challengeResultInfo.excellentCount = GetState().excellentCount;
			request.parameters.Add("challenge_info", challengeResultInfo);
			ApplicationLogic.Instance.Execute(request, metadata =>
			{
				if (metadata.isSuccess)
				{
					// Response -> ResponseState
					PracticeCompleteResponse response = metadata.backendResult.responseObject.GetContent<PracticeCompleteResponse>();
					OnCompleteSuccess(response);
					// The end event is sent after OnCompleteSuccess because it compares
					// state.player with state.afterPlayer, which that method sets.
					SendPracticeEvent("1", response.practiceId.Value);
					onSuccess();
				}
				else
				{
					OnCompleteFailure(metadata);
					onFailure(metadata);
				}
			});
		}

		public void OnCompleteSuccess(PracticeCompleteResponse content)
		{
			PracticeState state = GetState();
			MyUserData userData = MyUserData.Instance;

			// The user's coins are changed only when the response carries a coin value.
			if (content.coin != null)
			{
				userData.coin = content.coin.Value;
			}
			// The returned items are passed with updateCollection: true, unlike the other calls to
			// AddOrUpdateUserItem here.
			MyUserData.Instance.AddOrUpdateUserItem(content.userItems, updateCollection: true);
			state.overflowUserGifts = content.overflowUserGifts;
			MyUserData.Instance.AddOrUpdateUserGameItems(content.userGameItems);
			MyUserData.Instance.AddOrUpdateUserCutieGrowthItem(content.userCutieGrowthItems);
			MyUserData.Instance.AddOrUpdateUserCutieCureItem(content.userCutieCureItems);
			MyUserData.Instance.AddOrUpdateUserCutieUtilityItem(content.userCutieUtilityItems);

			userData.UpdatePlayer(content.player);
			state.afterPlayer = content.player;
			state.eventUnlockPractices = content.eventUnlockPractices;
			state.eventPracticeUnlockStory = content.eventPracticeUnlockStory;
			state.resultStory = content.story;
			state.canRequestFriend = content.canRequestFriend;

			// For pair training, the friendship before the run is taken from the local partner
			// data and replaced by the server's value when the two differ. The new friendship is
			// then clamped to maxPlayerFriendship; for example, a maximum of 100 and a server
			// value of 120 leave 100.
			if (state.isPairTraining)
			{
				state.beforeFriendship = state.pairTrainingPlayer.friendship;
				if (content.beforeFriendship != state.beforeFriendship)
				{
					// 最終保場所ではないので再接続などした場合は表示と異なることがあります。
					// サーバーが正解のデータを持っているので一応チェックしているだけです。
					Debug.LogWarning("Local friendship is " + state.beforeFriendship + " but server response " + content.beforeFriendship);
					state.beforeFriendship = content.beforeFriendship;
				}
				state.pairTrainingPlayer.friendship = content.friendship;
				if (state.pairTrainingPlayer.friendship > state.maxPlayerFriendship)
				{
					// APIレスポンスの friendship が maxPlayerFriendship 以下なら気にしない
					// サーバー側が間違えているかも知れないので一応チェックしているだけです。
					string message = string.Format("max friendship is {0} but server response new friendship is {1}", state.maxPlayerFriendship, content.friendship);
					Debug.LogWarning(message);
					state.pairTrainingPlayer.friendship = state.maxPlayerFriendship;
				}
			}

			// The tutorial phase is replaced only when the response includes one.
			if (content.userTutorialPhase != null)
			{
				MyUserData.Instance.userTutorialPhase = content.userTutorialPhase;
			}

			// A completed run no longer needs resume data, so the file is deleted with no error
			// given, which always deletes it.
			DeleteResumeData();
		}

		public void OnCompleteFailure(Metadata metadata)
		{
			// As with Start, the resume file survives only errors in the retained list.
			DeleteResumeData(metadata.error);
		}

		/// <summary>
		/// プラクティスのプレイの小移動でカード消費
		/// </summary>
		public override void ConsumeCard(int itemId, int amount, string practiceToken, string teamEventCheerExpiredAt, string teamBandExpiredAt, OnSuccessConsumeCard onSuccess, OnFailure onFailure)
		{
			PracticeConsumeCardRequest request = new PracticeConsumeCardRequest();
			request.parameters.Add("item_id", itemId);
			request.parameters.Add("amount", amount);
			request.parameters.Add("practice_token", practiceToken);
			request.parameters.Add("team_event_cheer_expired_at", teamEventCheerExpiredAt);
			request.parameters.Add("team_band_expired_at", teamBandExpiredAt);
			// A fresh connection id is generated for each card use. The request is stored in the
			// state and saved to the resume file before it is sent, so a restarted client can find
			// and replay the same request with the same id.
			request.parameters.Add("connection_id", ApplicationLogic.GenerateConnectionId());

			PracticeState state = GetState();
			state.resumePhase = PracticeState.ResumePhase.UseCard;
			state.processingPracticeConsumeCardRequest = request;
			SaveResumeData();

			ConsumeCard(request, onSuccess, onFailure);
		}

		/// <summary>
		/// If the resume info holds a card result whose connection id matches this request, the
		/// server has already handled it, and the stored result is deserialized instead of sending
		/// the request again. The history is cleared only after a successful parse. A parse failure
		/// reports ClientCantParseResponse and returns without calling onSuccess.
		/// </summary>
		public void ConsumeCard(PracticeConsumeCardRequest request, OnSuccessConsumeCard onSuccess, OnFailure onFailure)
		{
			PracticeState state = GetState();

			if (state.cardResultHistory != null && state.cardResultHistory.connectionId == request.parameters["connection_id"].ToString())
			{
				// ゲーム終了時にresultがnullなら、リトライしてもnullのはず
				PracticeConsumeCardResponse response;
				try
				{
					response = JsonConvert.DeserializeObject<PracticeConsumeCardResponse>(state.cardResultHistory.result.ToString());
					state.cardResultHistory = null;
				}
				catch
				{
					onFailure(Metadata.CreateError(ErrorData.ErrorId.ClientCantParseResponse));
					return;
				}

				// Both branches go through OnConsumeCardSuccess, so the card item and the resume
				// phase are updated the same way whether the result came from the history or from
				// the network.
				OnConsumeCardSuccess(response);
				onSuccess(response.cardResult);
			}
			else
			{
				ApplicationLogic.Instance.Execute(request, metadata =>
				{
					if (metadata.isSuccess)
					{
						// Response -> ResponseState
						PracticeConsumeCardResponse response = metadata.backendResult.responseObject.GetContent<PracticeConsumeCardResponse>();
						OnConsumeCardSuccess(response);
						onSuccess(response.cardResult);
					}
					else
					{
						onFailure(metadata);
					}
				});
			}
		}

		/// <summary>
		/// Records the returned card item and returns the resume phase to Idle, dropping the
		/// pending request.
		/// </summary>
		private void OnConsumeCardSuccess(PracticeConsumeCardResponse content)
		{
			MyUserData.Instance.AddOrUpdateUserItem(content.userItem);

			PracticeState state = GetState();
			state.resumePhase = PracticeState.ResumePhase.Idle;
			state.processingPracticeConsumeCardRequest = null;
		}

		/// <summary>
		/// プラクティスのプレイの小移動でカード取得
		/// </summary>
		public override void GetCard(int itemId, string practiceToken, OnSuccessGetCard onSuccess, OnFailure onFailure)
		{
			PracticeGetCardRequest request = new PracticeGetCardRequest();
			request.parameters.Add("practice_token", practiceToken);
			request.parameters.Add("item_id", itemId);
			// As in ConsumeCard, the request with its connection id is saved in the GetCard phase
			// before it is sent, so ResumeInfo can replay it.
			request.parameters.Add("connection_id", ApplicationLogic.GenerateConnectionId());

			PracticeState state = GetState();
			state.resumePhase = PracticeState.ResumePhase.GetCard;
			state.processingPracticeGetCardRequest = request;
			SaveResumeData();

			GetCard(request, onSuccess, onFailure);
		}

		/// <summary>
		/// Same history check as ConsumeCard: a matching stored result is used instead of a new
		/// request. Here onSuccess may be null in both branches.
		/// </summary>
		private void GetCard(PracticeGetCardRequest request, OnSuccessGetCard onSuccess, OnFailure onFailure)
		{
			PracticeState state = GetState();

			if (state.cardResultHistory != null && state.cardResultHistory.connectionId == request.parameters["connection_id"].ToString())
			{
				PracticeGetCardResponse response;
				try
				{
					response = JsonConvert.DeserializeObject<PracticeGetCardResponse>(state.cardResultHistory.result.ToString());
					state.cardResultHistory = null;
				}
				catch
				{
					onFailure(Metadata.CreateError(ErrorData.ErrorId.ClientCantParseResponse));
					return;
				}

				OnGetCardSuccess(response);
				if (onSuccess != null)
				{
					onSuccess();
				}
			}
			else
			{
				ApplicationLogic.Instance.Execute(request, metadata =>
				{
					if (metadata.isSuccess)
					{
						// Response -> ResponseState
						PracticeGetCardResponse response = metadata.backendResult.responseObject.GetContent<PracticeGetCardResponse>();
						OnGetCardSuccess(response);
						if (onSuccess != null)
						{
							onSuccess();
						}
					}
					else
					{
						onFailure(metadata);
					}
				});
			}
		}

		private void OnGetCardSuccess(PracticeGetCardResponse content)
		{
			MyUserData.Instance.AddOrUpdateUserItem(content.userItem);

			PracticeState state = GetState();
			state.resumePhase = PracticeState.ResumePhase.Idle;
			state.processingPracticeGetCardRequest = null;

			// The Idle phase is saved at once, so a later resume does not replay this card.
			SaveResumeData();
		}

		/// <summary>
		/// プラクティスゲームの再開情報取得.
		/// </summary>
		public override void ResumeInfo(string practiceToken, OnSuccessResumeInfo onSuccess, OnFailure onFailure)
		{
			// Resumes a run as a chain of tasks. The first task fetches resume info, restores card
			// items and the card result history, and stores the raid, derby and team battle info
			// in the state. When the saved phase is GetCard, a second task replays the pending
			// GetCard request, which can then be answered from that history through its connection
			// id.
			PracticeState state = GetState();
			var task = new Task<object>();

			task.Add((callbacks, lastResult) =>
			{
				PracticeResumeInfoRequest request = new PracticeResumeInfoRequest();
				request.parameters.Add("practice_token", practiceToken);
				ApplicationLogic.Instance.Execute(request, metadata =>
				{
					if (metadata.isSuccess)
					{
						PracticeResumeInfoResponse response = metadata.backendResult.responseObject.GetContent<PracticeResumeInfoResponse>();
						if (response.cardListInfo != null)
						{
							MyUserData.Instance.AddOrUpdateUserItem(response.cardListInfo.userItems);
							state.cardResultHistory = response.cardListInfo.cardResultHistory;
						}

						state.raidInfoResponse = response.practiceRaidInfo;

						state.derbyInfoResponse = response.practiceDerbyInfo;

						state.teamBattleInfoResponse = response.practiceTeamBattleInfo;

						callbacks.onFinish(Metadata.CreateSuccess());
					}
					else
					{
						callbacks.onFinish(metadata);
					}
				});
			});
			// The phase is read while the chain is being built, before the resume info request
			// runs.
			if (state.resumePhase == PracticeState.ResumePhase.GetCard)
			{
				task.Add((callbacks, lastResult) =>
				{
					GetCard(state.processingPracticeGetCardRequest, () =>
					{
						callbacks.onFinish(Metadata.CreateSuccess());
					}, metadata =>
					{
						callbacks.onFinish(metadata);
					});
				});
			}
			task.OnFinish(() =>
			{
				if (task.LastMetadata.isSuccess)
				{
					onSuccess();
				}
				else
				{
					var metadata = task.LastMetadata;
					// A failure with no error, or PracticeAlreadyCompleted, is passed to
					// DeleteResumeData with its error, so the file is deleted unless that id is
					// retained. PracticeResumeClear always deletes the file. Other errors keep it,
					// and onFailure is called in every failure case.
					if (metadata.error == null || metadata.error.errorId == ErrorData.ErrorId.PracticeAlreadyCompleted)
					{
						// 完了している場合もresumeは削除する
						DeleteResumeData(metadata.error);
					}
					else if (metadata.error != null
					&& metadata.error.errorId == ErrorData.ErrorId.PracticeResumeClear
					)
					{
						DeleteResumeData(null);
					}
					onFailure(metadata);
				}
			});
			task.Start();
		}

		/// <summary>
		/// Selects the practice for the next run and derives its area and event id from the area
		/// data held in the state; PrepareStart depends on this having been called first.
		/// </summary>
		public virtual void SetPractice(PracticeLargeData practice)
		{
			PracticeState state = GetState();
			state.practice = practice;
			state.area = state.GetAreaData(practice.areaId);
			state.eventId = state.area.eventId;
		}

		public void SaveResumeInitialData()
		{
			PracticeState state = GetState();

			state.SaveResumeInitialData();
		}

		public void SaveResumeData()
		{
			PracticeState state = GetState();
			state.SaveResumeData();
		}

		/// <summary>
		/// errorが nil の場合は resume.json を削除します。
		/// errorが練習中断可能ならresume.jsonを保持します。
		/// </summary>
		private static readonly HashSet<int> _retainResumeDataErrors = new HashSet<int>
		{
			1001, // パラメータ異常
			1004, // レスポンス変換失敗
			1012, // プレイ中断
			1018, // 認証トークンが無効
			1019, // 二重ログイン
			1021, // 無効なアクセスがありました。\n最先頭のデータからやり直してください。
			15018, // エラー無しで終了することはできません
			15019, // 致命的なエラーが発生したので終了します
		};
		/// <summary>
		/// With no error the resume file is deleted. With an error, it is kept only when the error
		/// id is in the retained set; for example, an error with id 1019 keeps the file, while any
		/// id not listed deletes it.
		/// </summary>
		public void DeleteResumeData(ErrorData error = null)
		{
			if (error == null || !_retainResumeDataErrors.Contains(error.id))
			{
				PracticeState.DeleteResumeData();
			}
		}

		/// <summary>
		/// Returns false and leaves the states untouched when nothing can be restored. Otherwise it
		/// removes every registered state, registers the restored PracticeState, and adds a
		/// MiniGameTypeState that names PracticeState as the active mini-game state type.
		/// </summary>
		public bool RestoreStateFromResumeData()
		{
			PracticeState state = PracticeState.RestoreFromResumeData();
			if (state == null)
			{
				return false;
			}

			StateManager.Instance.Clear();
			StateManager.Instance.SetState(state);

			var miniGameTypeState = new MiniGameTypeState();
			miniGameTypeState.minigameStateType = typeof(PracticeState);
			StateManager.Instance.SetState(miniGameTypeState);

			return true;
		}

		/// <summary>
		/// isEnd "0" logs the start of a run and "1" logs its end; any other value logs nothing.
		/// The opponent type is "0" for Normal areas and "1" for any other area type.
		/// </summary>
		private void SendPracticeEvent(string isEnd, int practiceId)
		{
			var state = GetState();
			string practiceOpponentType = string.Empty;
			if (isEnd == "0") // Start
			{
				var practice = state.GetPracticeData(practiceId);
				var area = state.GetAreaData(practice.areaId);
				// The area type is stored here at start, and the end branch reads this stored
				// value instead of looking the area up again.
				state.practiceType = area.type;

				if (state.practiceType == AreaLargeData.AreaType.Normal)
				{
					practiceOpponentType = "0";
				}
				else
				{
					practiceOpponentType = "1";
				}
				Utilities.DebugLog(practiceOpponentType);
				var missionParams = new string[] { practiceOpponentType, isEnd, state.practice.id.ToString() };
				API.EventLog("MISSION", missionParams);
			}
			else if (isEnd == "1") // End
			{
				if (state.practiceType == AreaLargeData.AreaType.Normal)
				{
					practiceOpponentType = "0";
				}
				else
				{
					practiceOpponentType = "1";
				}
				Utilities.DebugLog(practiceOpponentType);
				var missionParams = new string[] { practiceOpponentType, isEnd, state.practice.id.ToString() };
				API.EventLog("MISSION", missionParams);

				int addCoin = state.gotCoin;
				Utilities.DebugLog("gotCoin = " + addCoin);
				if (addCoin > 0)
				{
					// onSuccessが実行された後じゃないと、coinが更新されていないため個別でセットする
					var itemParams = new string[] { "8", addCoin.ToString() };
					API.EventLog("GET_GAME_COIN", itemParams);
					Utilities.DebugLog("Send EventLog 3");
				}

				var player_after = state.afterPlayer;
				var player_before = state.player;
				// Level events are sent only when both the before and the after player are known.
				// The ability event carries the difference; for example, a total going from 420 to
				// 450 logs 30.
				if (player_after != null && player_before != null)
				{
					var newRank = player_after.rank;
					var oldRank = player_before.rank;
					Utilities.DebugLog("newRank = " + newRank + ", oldRank = " + oldRank);
					if (newRank != oldRank)
					{
						var itemParams = new string[] { "0", newRank.ToString() };
						API.EventLog("GET_LEVEL", itemParams);
					}

					var newTotalAbility = player_after.GetTotalAbility();
					var oldTotalAbility = player_before.GetTotalAbility();
					Utilities.DebugLog("newTotalAbility = " + newTotalAbility + ", oldTotalAbility = " + oldTotalAbility);
					if (newTotalAbility != oldTotalAbility)
					{
						var upValue = newTotalAbility - oldTotalAbility;
						var itemParams = new string[] { "1", upValue.ToString() };
						API.EventLog("GET_LEVEL", itemParams);
					}
				}

				// One PURCHASE_ITEM event is sent for each card id gained in the run, and another
				// for each collection item id below.
				if (GetState().gotCard.Count > 0)
				{
					for (int i = 0; i < GetState().gotCard.Count; i++)
					{
						Utilities.DebugLog("Get CardId = " + GetState().gotCard[i]);
						var itemParams = new string[] { "6", "0", GetState().gotCard[i].ToString() };
						API.EventLog("PURCHASE_ITEM", itemParams);
					}
				}

				if (state.collectionItemIds.Count > 0)
				{
					for (int i = 0; i < state.collectionItemIds.Count; i++)
					{
						Utilities.DebugLog("collectionItemId = " + state.collectionItemIds[i]);
						var itemParams = new string[] { "6", "0", state.collectionItemIds[i].ToString() };
						API.EventLog("PURCHASE_ITEM", itemParams);
					}
				}
			}
		}
	}
}
