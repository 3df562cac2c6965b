/*
 * Drives the new-player tutorial: it collects registration choices into FirstTutorialState,
 * reports tutorial check points to the server, and loads story and step data into several tutorial
 * state objects. The first tutorial game is played from data held in the static _game field rather
 * than from a live game. The First game methods push that data into GameService, so
 * TutorialGameJson or TutorialGameAltJson must have succeeded before any of them is called. The
 * state getters create and register their state with StateManager on first use.
 */
using System;
using System.Collections.Generic;

using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class TutorialService : TutorialServiceGenerated
    {
        /// <summary>
        /// The places in the tutorial the server is told about (check_point).
        /// </summary>
        public enum CheckPoint
        {
            /// <summary>
            /// These numeric values are what is sent as check_point, so renumbering a member
            /// changes what the server receives.
            /// </summary>
            AssetBundle = 1,
            RegisterAvatar = 2,
            RegisterPosition = 3,
            RegisterName = 4,
            Dream = 5,
            BeforePractice = 6,
            Practice = 7,
            PracticeComplete = 8,
            Collection = 9,
            Locker = 10,
            GameSummary = 11,
            GameYell = 12,
            GameSkill = 13,
            GameResult = 14,
            AfterGame = 15,
            BeforeGacha = 16,
            Gacha = 17,
        }

        // The tutorial's first game is played from these files, not from the server's game.
        private static TutorialFirstGameInfoData _gameConstInfo;
        /// <summary>
        /// Static, so a game loaded through one TutorialService instance is visible to any other.
        /// It stays null until TutorialGameJson or TutorialGameAltJson succeeds.
        /// </summary>
        private static TutorialGameJsonResponse _game;

        public override FirstTutorialState GetFirstTutorialState()
        {
            FirstTutorialState state = StateManager.Instance.GetState<FirstTutorialState>();
            if (state == null)
            {
                state = new FirstTutorialState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public ExtensionTutorialState GetExtensionTutorialState()
        {
            ExtensionTutorialState state = StateManager.Instance.GetState<ExtensionTutorialState>();
            if (state == null)
            {
                state = new ExtensionTutorialState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public GachaTutorialState GetGachaTutorialState()
        {
            GachaTutorialState state = StateManager.Instance.GetState<GachaTutorialState>();
            if (state == null)
            {
                state = new GachaTutorialState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public SelectTeamTutorialState GetSelectTeamTutorialState()
        {
            SelectTeamTutorialState state = StateManager.Instance.GetState<SelectTeamTutorialState>();
            if (state == null)
            {
                state = new SelectTeamTutorialState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        #region Registration
        /// <summary>
        /// The avatars a new player chooses from.
        /// </summary>
        public List<AvatarData> GetAvatars()
        {
            List<AvatarData> avatars = new List<AvatarData>();
            // If no first avatar ids are loaded, an empty list is returned instead of null.
            if (MasterDataManager.firstAvatarIds == null)
            {
                return avatars;
            }
            foreach (int avatarId in MasterDataManager.firstAvatarIds)
            {
                AvatarData avatar = MasterDataManager.GetAvatar(avatarId);
                // Ids with no matching avatar are skipped, so the list can be shorter than
                // firstAvatarIds.
                if (avatar != null)
                {
                    avatars.Add(avatar);
                }
            }
            return avatars;
        }

        public void SetAvatar(AvatarData avatar)
        {
            GetFirstTutorialState().avatar = avatar;
        }

        /// <summary>
        /// The name is checked by the server before it is kept; it is both the user's and the
        /// player's name.
        /// </summary>
        public void SetUserName(string userName, Action onSuccess, OnFailure onFailure)
        {
            // The name is stored only in the CheckName success callback. On failure onFailure
            // receives the result directly and FirstTutorialState stays unchanged.
            PlayerServiceGenerated.New().CheckName(userName, () =>
            {
                FirstTutorialState state = GetFirstTutorialState();
                state.userName = userName;
                state.playerName = userName;
                onSuccess();
            }, onFailure);
        }

        public void SetWorldId(int worldId)
        {
            GetFirstTutorialState().worldId = worldId;
        }

        public void SetInviteCode(string inviteCode)
        {
            GetFirstTutorialState().inviteCode = inviteCode;
        }

        public void PassCheckPoint(CheckPoint checkPoint, OnSuccessPassCheckPoint onSuccess, OnFailure onFailure)
        {
            // This overload sends the uuid obtained from RegisterServiceGenerated;
            // PassCheckPointUser below sends only the check point.
            PassCheckPoint(RegisterServiceGenerated.New().GetUuid(), (int)checkPoint, onSuccess, onFailure);
        }

        public void PassCheckPointUser(CheckPoint checkPoint, OnSuccessPassCheckPointUser onSuccess, OnFailure onFailure)
        {
            PassCheckPointUser((int)checkPoint, onSuccess, onFailure);
        }
        #endregion

        #region First game
        /// <summary>
        /// The game list of the tutorial game file.
        /// </summary>
        public void GameList()
        {
            GameServiceGenerated.New().SetList(_game.gameList);
        }

        public void GameTeams()
        {
            GameServiceGenerated.New().SetTeams(_game.gameTeams);
        }

        public void GameInnings()
        {
            GameState state = GameServiceGenerated.New().GetState();
            // Reads currentInning from GameState.selectedGame, so a game must already be selected
            // there before the innings are set.
            GameServiceGenerated.New().SetInnings(state.selectedGame.data.currentInning, _game.gameInnings);
        }

        public void GamePlayingInfo()
        {
            GameServiceGenerated.New().SetPlayingInfo(_game.gamePlayingInfo);
        }

        public GameSetSkillResponse GameSetSkill()
        {
            GameServiceGenerated.New().SetSetSkill(_game.gameSetSkill);
            // Returns the same canned response it handed to GameService, so the caller can read it
            // without another lookup.
            return _game.gameSetSkill;
        }

        public void GameDTUpdateSkill()
        {
            // Both callbacks passed here are empty, so the caller gets no signal about how
            // DTUpdateData ends.
            GameServiceGenerated.New().DTUpdateData(_game.gameSetSkill, null, () => { }, (Metadata metadata) => { }, false);
        }

        public GameYellResponse GameYell(GamePlayerDetailData player)
        {
            GameServiceGenerated.New().SetYell(_game.gameDtYell);
            return _game.gameDtYell;
        }

        public void GameDTUpdateYell(GamePlayerDetailData player)
        {
            GameServiceGenerated.New().DTUpdateData(_game.gameDtYell, null, () => { }, (Metadata metadata) => { }, false);
        }

        public void GameFooterInfo()
        {
            // The footer is left as it is when the tutorial data has no footer info.
            if (_game.gameFooterInfo != null)
            {
                FooterServiceGenerated.New().SetFooterInfo(_game.gameFooterInfo, null);
            }
        }

        /// <summary>
        /// The members of the player's side start the tutorial game with the given stamina: the
        /// first two with their own values, the last one with the bench value, the rest with the
        /// default.
        /// </summary>
        public void SetTutorialGameMembersStamina(Const.GameInningType inningType, int defaultStamina, int starting1, int starting2, int bench)
        {
            GameState state = GameServiceGenerated.New().GetState();
            // Only the team whose gameInningType matches is changed; teams without a member list
            // are skipped.
            foreach (GameTeamData team in state.selectedGame.gameTeams)
            {
                if (team.gameInningType != inningType || team.gamePlayers == null)
                {
                    continue;
                }
                for (int i = 0; i < team.gamePlayers.Count; i++)
                {
                    GamePlayerData player = team.gamePlayers[i];
                    // A slot with no player is skipped but still counts toward the index. For
                    // example, with five members, index 0 gets starting1, index 1 gets starting2,
                    // index 4 gets bench, and indexes 2 and 3 get defaultStamina.
                    if (player.player == null)
                    {
                        continue;
                    }
                    if (i == 0)
                    {
                        player.player.stamina = starting1;
                    }
                    else if (i == 1)
                    {
                        player.player.stamina = starting2;
                    }
                    else if (i == team.gamePlayers.Count - 1)
                    {
                        player.player.stamina = bench;
                    }
                    else
                    {
                        player.player.stamina = defaultStamina;
                    }
                }
            }
        }

        /// <summary>
        /// The tutorial game is over; the next tutorial step is the gacha.
        /// </summary>
        public void CompleteTutorialGame()
        {
            // Only the local tutorial phase is changed here; no request is sent.
            MyUserData.Instance.userTutorialPhase.isPassedGame = true;
        }

        public void CompleteTutorialGacha()
        {
            MyUserData.Instance.userTutorialPhase.isPassedGacha = true;
        }

        /// <summary>
        /// Ends the first-game part of the tutorial on the server.
        /// </summary>
        public void CompleteTutorial(Action onSuccess, OnFailure onFailure)
        {
            // Wraps the plain Action in a lambda so it can be passed as CompleteFirstTimeGame's
            // success delegate.
            CompleteFirstTimeGame(() => { onSuccess(); }, onFailure);
        }
        #endregion

        #region Extension
        /// <summary>
        /// The tutorial attaches to the main equipped game item.
        /// </summary>
        public UserGameItemLargeData GetExtensionAttachUserGameItem()
        {
            // Find returns null when no item has the main equip priority.
            return MyUserData.Instance.userGameItems.Find(m => m.priority == UserGameItemLargeData.mainEquipItemPriority);
        }

        /// <summary>
        /// The tutorial converts a game item that is not equipped.
        /// </summary>
        public UserGameItemLargeData GetExtensionConvertUserGameItem()
        {
            // Returns the first item whose priority is 0 and that is not deleted, or null if there
            // is none.
            return MyUserData.Instance.userGameItems.Find(m => m.priority == 0 && !m.isDeleted);
        }
        #endregion

        public override void CompleteFirstTimeGame(OnSuccessCompleteFirstTimeGame onSuccess, OnFailure onFailure)
        {
            TutorialCompleteFirstTimeGameRequest request = new TutorialCompleteFirstTimeGameRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TutorialCompleteFirstTimeGameResponse response = metadata.backendResult.responseObject.GetContent<TutorialCompleteFirstTimeGameResponse>();
                    // The tutorial phase is replaced only when the response includes one.
                    if (response.userTutorialPhase != null)
                    {
                        MyUserData.Instance.userTutorialPhase = response.userTutorialPhase;
                    }
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TutorialJson(int avatarId, OnSuccessTutorialJson onSuccess, OnFailure onFailure)
        {
            TutorialJsonRequest request = new TutorialJsonRequest();
            // avatar_id is sent among the URL parameters, not the request body parameters.
            request.urlParameters.Add("avatar_id", avatarId.ToString());
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TutorialJsonResponse response = metadata.backendResult.responseObject.GetContent<TutorialJsonResponse>();
                    FirstTutorialState state = GetFirstTutorialState();
                    // Each piece of tutorial content is copied into FirstTutorialState, where the
                    // later tutorial steps read it.
                    state.practiceInfo = response.practiceInfo;
                    state.storyInfo = response.storyInfo;
                    state.afterPlayer = response.playerAfterPractice;
                    state.collection = response.collection;
                    state.collectionItem = response.collectionItem;
                    state.collectionTask = response.collectionTask;
                    state.collectionTaskIncentive = response.collectionTaskIncentive;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TutorialGameConstJson(OnSuccessTutorialGameConstJson onSuccess, OnFailure onFailure)
        {
            TutorialGameConstJsonRequest request = new TutorialGameConstJsonRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    _gameConstInfo = metadata.backendResult.responseObject.GetContent<TutorialGameConstJsonResponse>().constTutorialInfo;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TutorialGameJson(Const.FieldingPositionType positionType, OnSuccessTutorialGameJson onSuccess, OnFailure onFailure)
        {
            TutorialGameJsonRequest request = new TutorialGameJsonRequest();
            request.urlParameters.Add("position_type", ((int)positionType).ToString());
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Replaces any previously loaded tutorial game.
                    _game = metadata.backendResult.responseObject.GetContent<TutorialGameJsonResponse>();
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TutorialGameAltJson(Const.FieldingPositionType positionType, OnSuccessTutorialGameAltJson onSuccess, OnFailure onFailure)
        {
            TutorialGameAltJsonRequest request = new TutorialGameAltJsonRequest();
            request.urlParameters.Add("position_type", ((int)positionType).ToString());
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The alternate request is parsed into the same response type and overwrites
                    // the same field, so whichever of the two load calls succeeds last decides the
                    // game that is played.
                    _game = metadata.backendResult.responseObject.GetContent<TutorialGameJsonResponse>();
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TutorialTeamSelectJson(int avatarId, OnSuccessTutorialTeamSelectJson onSuccess, OnFailure onFailure)
        {
            TutorialTeamSelectJsonRequest request = new TutorialTeamSelectJsonRequest();
            request.urlParameters.Add("avatar_id", avatarId.ToString());
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TutorialTeamSelectJsonResponse response = metadata.backendResult.responseObject.GetContent<TutorialTeamSelectJsonResponse>();
                    // Only the story info is kept from this response.
                    GetSelectTeamTutorialState().storyInfo = response.storyInfo;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TutorialExtensionJson(OnSuccessTutorialExtensionJson onSuccess, OnFailure onFailure)
        {
            TutorialExtensionJsonRequest request = new TutorialExtensionJsonRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TutorialExtensionJsonResponse response = metadata.backendResult.responseObject.GetContent<TutorialExtensionJsonResponse>();
                    GetExtensionTutorialState().storyInfo = response.storyInfo;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PassCheckPoint(string uuid, int checkPoint, OnSuccessPassCheckPoint onSuccess, OnFailure onFailure)
        {
            // ChallengeTasks is given a task that builds the request from the challenge it issues
            // and sends that challenge together with its generated response. The request's
            // metadata is returned through callback, and the second handler receives the final
            // metadata.
            RootServiceGenerated.New().ChallengeTasks((string challenge, RootService.ChallengeTaskCallback callback) =>
            {
                TutorialPassCheckPointRequest request = new TutorialPassCheckPointRequest();
                request.parameters.Add("challenge", challenge);
                request.parameters.Add("response", RootServiceGenerated.New().GenerateResponse(challenge));
                request.parameters.Add("uuid", uuid);
                request.parameters.Add("check_point", checkPoint);
                ApplicationLogic.Instance.Execute(request, (metadata) =>
                {
                    callback(metadata);
                });
            }, (Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The check point is recorded locally only after the server accepts it.
                    GetFirstTutorialState().passedCheckPoints.Add(checkPoint);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PassCheckPointUser(int checkPoint, OnSuccessPassCheckPointUser onSuccess, OnFailure onFailure)
        {
            TutorialPassCheckPointUserRequest request = new TutorialPassCheckPointUserRequest();
            request.parameters.Add("check_point", checkPoint);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Same local record as the uuid-based call, made after this call succeeds.
                    GetFirstTutorialState().passedCheckPoints.Add(checkPoint);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TutorialGacha(int positionType, OnSuccessTutorialGacha onSuccess, OnFailure onFailure)
        {
            TutorialGachaRequest request = new TutorialGachaRequest();
            request.parameters.Add("position_type", positionType);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TutorialGachaResponse response = metadata.backendResult.responseObject.GetContent<TutorialGachaResponse>();
                    // The whole gacha response goes to GachaTutorialState through SetResponse;
                    // onSuccess carries no data.
                    GetGachaTutorialState().SetResponse(response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
