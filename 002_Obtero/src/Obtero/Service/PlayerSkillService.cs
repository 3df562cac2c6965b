/*
 * Sends the player skill learn, improve and remove calls through ApplicationLogic and applies each
 * successful response to MyUserData and a shared PlayerSkillState. Learn and Improve give the
 * caller a completion callback and put the coin, player and skill book updates inside it. Cached
 * data therefore changes only when the caller invokes that callback after its animation. Remove
 * writes everything at once and passes null for that callback. Learn also records whether the
 * skill tutorial phase is active and keeps the tutorial story from the response, and GetState
 * creates and registers the state on first use.
 */
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    /// <summary>
    ///(Please edit directly.)
    /// Title : 特能API
    /// </summary>
    public class PlayerSkillService : PlayerSkillServiceGenerated
    {
        /// <summary>
        /// Learn
        /// </summary>
        /// <description>
        /// 特能習得
        /// </description>
        /// <param name="playerId"></param>
        /// <param name="skillBookId"></param>
        /// <param name="userSkillBookId"></param>
        public override void Learn(long playerId, int skillBookId, long userSkillBookId, int? overwriteSkillId, OnSuccessLearn onSuccess, OnFailure onFailure)
        {
            //現在チュートリアル中か
            GetState().isInTutorial = MyUserData.Instance.IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.PlayerSkill);

            PlayerSkillLearnRequest request = new PlayerSkillLearnRequest();
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("skill_book_id", skillBookId);
            request.parameters.Add("user_skill_book_id", userSkillBookId);
            // overwrite_skill_id is sent only when a skill is being replaced; whether it has a
            // value also decides the status reported below, Override when present and New when
            // absent.
            if(overwriteSkillId.HasValue)
            {
                request.parameters.Add("overwrite_skill_id", overwriteSkillId.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerSkillLearnResponse content = metadata.backendResult.responseObject.GetContent<PlayerSkillLearnResponse>();

                    SkillBookData skillBook = MasterDataManager.GetSkillBookData(skillBookId);
                    // The skill handed to the caller is looked up in the response's player by the
                    // series of the used skill book, not in the cached player.
                    PlayerSkillData oldPlayerSkill = content.player.GetPlayerSkillBySeries(skillBook.skillBookSeriesId);

                    // The cached player is read here, while the deferred callback has not yet run
                    // UpdatePlayer.
                    PlayerLargeData oldPlayer = MyUserData.Instance.GetPlayer(playerId);
                    // index is the one-based position of the replaced skill in the cached player's
                    // skill list, and 0 when nothing is replaced or no skill matches; for example
                    // a match at list position 2 gives 3.
                    int index = 0;
                    if(overwriteSkillId.HasValue)
                    {
                        for(int i = 0; i < oldPlayer.playerSkills.Count; i++)
                        {
                            if(oldPlayer.playerSkills[i].skillId == overwriteSkillId.Value)
                            {
                                index = i + 1;
                                break;
                            }
                        }
                    }
                    //チュートリアルストーリを保存
                    GetState().tutorialStory = content.tutorialStory;

                    //演出が終わるまではstateを書き換えない
                    //完了時に処理を差し込む
                    onSuccess.Invoke(overwriteSkillId.HasValue ? PlayerSkillState.SkillNoteUseStatus.Override : PlayerSkillState.SkillNoteUseStatus.New, oldPlayer, MyUserData.Instance.GetSkillBook(skillBookId), oldPlayerSkill, index,
                                new PlayerSkillState.OnCompleteAnimation(() =>
                                {
                                    // Runs only when the caller invokes the completion callback,
                                    // so coin, player, skill book and tutorial phase keep their
                                    // old values during the animation.
                                    MyUserData.Instance.coin = content.afterCoin;

                                    MyUserData.Instance.UpdatePlayer(content.player);
                                    MyUserData.Instance.AddOrUpdateUserSkillBook(content.userSkillBook);

                                    //チュートリアルフェーズの更新
                                    if(content.userTutorialPhase != null)
                                    {
                                        //演出が終わってから更新する
                                        MyUserData.Instance.userTutorialPhase = content.userTutorialPhase;
                                    }

                                    // Cleared last, so the selection stays set until the caller
                                    // lets the deferred updates run.
                                    GetState().selectedSkillBook = null;
                                })
                              );

                }
                else
                {
                    // On failure nothing in MyUserData or the state changes, apart from the
                    // tutorial flag set before sending.
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Improvement
        /// </summary>
        /// <description>
        /// 特能上げ
        /// </description>
        /// <param name="playerId"></param>
        /// <param name="skillBookId"></param>
        /// <param name="userSkillBookId"></param>
        public override void Improve(long playerId, int skillBookId, long userSkillBookId, OnSuccessImprove onSuccess, OnFailure onFailure)
        {
            // Follows the same flow as Learn without an overwrite target, so the status is always
            // Update and the index always 0, with no tutorial handling.
            PlayerSkillImproveRequest request = new PlayerSkillImproveRequest();
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("skill_book_id", skillBookId);
            request.parameters.Add("user_skill_book_id", userSkillBookId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerSkillImproveResponse content = metadata.backendResult.responseObject.GetContent<PlayerSkillImproveResponse>();

                    SkillBookData skillBook = MasterDataManager.GetSkillBookData(skillBookId);
                    PlayerSkillData oldPlayerSkill = content.player.GetPlayerSkillBySeries(skillBook.skillBookSeriesId);

                    PlayerLargeData oldPlayer = MyUserData.Instance.GetPlayer(playerId);
                    //演出が終わるまではstateを書き換えない
                    //完了時に処理を差し込む
                    onSuccess.Invoke(PlayerSkillState.SkillNoteUseStatus.Update, oldPlayer, MyUserData.Instance.GetSkillBook(skillBookId), oldPlayerSkill, 0,
                                new PlayerSkillState.OnCompleteAnimation(() =>
                                {
                                    // Deferred until the caller's animation finishes, as in Learn.
                                    MyUserData.Instance.coin = content.afterCoin;

                                    MyUserData.Instance.UpdatePlayer(content.player);
                                    MyUserData.Instance.AddOrUpdateUserSkillBook(content.userSkillBook);

                                    GetState().selectedSkillBook = null;
                                })
                              );
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Remove
        /// </summary>
        /// <description>
        /// 特能外し
        /// </description>
        /// <param name="playerId"></param>
        /// <param name="playerSkillId"></param>
        public override void Remove(long playerId, long playerSkillId, OnSuccessRemove onSuccess, OnFailure onFailure)
        {
            PlayerSkillRemoveRequest request = new PlayerSkillRemoveRequest();
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("player_skill_id", playerSkillId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerSkillRemoveResponse content = metadata.backendResult.responseObject.GetContent<PlayerSkillRemoveResponse>();

                    // The cached player is read before UpdatePlayer below runs.
                    PlayerLargeData oldPlayer = MyUserData.Instance.GetPlayer(playerId);
                    // The skill book id comes from the response, since Remove only receives the
                    // player skill id.
                    SkillBookData skillBook = MasterDataManager.GetSkillBookData(content.userSkillBook.skillBookId);
                    PlayerSkillData oldPlayerSkill = content.player.GetPlayerSkillBySeries(skillBook.skillBookSeriesId);

                    // Unlike Learn and Improve, cached data is updated before onSuccess, because
                    // no animation callback is handed over.
                    MyUserData.Instance.coin = content.afterCoin;
                    MyUserData.Instance.AddOrUpdateUserItem(content.userItems, false);

                    MyUserData.Instance.UpdatePlayer(content.player);
                    MyUserData.Instance.AddOrUpdateUserSkillBook(content.userSkillBook);

                    GetState().selectedSkillBook = null;

                    // Passes the response's user skill book instead of a cached one, and null
                    // where the other calls pass the completion callback.
                    onSuccess.Invoke(PlayerSkillState.SkillNoteUseStatus.Update, oldPlayer, content.userSkillBook, oldPlayerSkill, 0, /*アニメーションなし*/null);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Fetches the shared PlayerSkillState, creating and registering one on first use so
        /// callers always get an instance.
        /// </summary>
        public PlayerSkillState GetState()
        {
            PlayerSkillState state = StateManager.Instance.GetState<PlayerSkillState>();
            if (state == null)
            {
                state = new PlayerSkillState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }
    }
}
