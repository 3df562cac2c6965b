/*
 * Sends the cutie requests to the backend through ApplicationLogic and folds each successful reply
 * into MyUserData before telling the caller. Every method takes the same path. It builds a typed
 * request, adds its named parameters and hands it to ApplicationLogic.Instance.Execute with a
 * callback. That callback either reads the reply as the matching response type or passes the
 * failure metadata to onFailure unchanged. MyUserData is written before onSuccess runs, so a
 * success handler already sees the stored items, progress and cuties.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class CutieService : CutieServiceGenerated
    {
        /// <summary>
        /// The id goes under the key "cutie_id". On success only the change info from the reply is
        /// stored, and onSuccess is called with no arguments.
        /// </summary>
        public override void Change(int cutieId, OnSuccessChange onSuccess, OnFailure onFailure)
        {
            CutieChangeRequest request = new CutieChangeRequest();
            request.parameters.Add("cutie_id", cutieId);
            // The callback gets the call's metadata, and isSuccess alone picks the branch. Nothing
            // else is checked before the reply content is read.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CutieChangeResponse response = metadata.backendResult.responseObject.GetContent<CutieChangeResponse>();
                    MyUserData.Instance.UpdateCutieChangeInfo(response.cutieChangeInfo);
                    onSuccess();
                }
                else
                {
                    // A failure is neither stored nor retried. The metadata goes to onFailure as
                    // received, and MyUserData is left untouched.
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Using a growth item stores two things from the reply, in this order: the user's growth
        /// item record, added if new and replaced if known, and then the growth item progress.
        /// </summary>
        public override void GrowthItemConsume(int cutieGrowthItemId, OnSuccessGrowthItemConsume onSuccess, OnFailure onFailure)
        {
            CutieGrowthItemConsumeRequest request = new CutieGrowthItemConsumeRequest();
            request.parameters.Add("cutie_growth_item_id", cutieGrowthItemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CutieGrowthItemConsumeResponse response = metadata.backendResult.responseObject.GetContent<CutieGrowthItemConsumeResponse>();
                    MyUserData.Instance.AddOrUpdateUserCutieGrowthItem(response.userCutieGrowthItem);
                    MyUserData.Instance.UpdateUserCutieGrowthItemProgress(response.userCutieGrowthItemProgress);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void GrowthItemCancel(OnSuccessGrowthItemCancel onSuccess, OnFailure onFailure)
        {
            // The cancel request carries no parameters. The progress in its reply overwrites the
            // stored one.
            CutieGrowthItemCancelRequest request = new CutieGrowthItemCancelRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CutieGrowthItemCancelResponse response = metadata.backendResult.responseObject.GetContent<CutieGrowthItemCancelResponse>();
                    MyUserData.Instance.UpdateUserCutieGrowthItemProgress(response.userCutieGrowthItemProgress);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void GrowthItemComplete(int? positionType, OnSuccessGrowthItemComplete onSuccess, OnFailure onFailure)
        {
            CutieGrowthItemCompleteRequest request = new CutieGrowthItemCompleteRequest();
            // position_type is added only when a value is given. With null the request has no such
            // key at all, and InstantComplete does the same.
            if (positionType != null)
            {
                request.parameters.Add("position_type", positionType.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CutieGrowthItemCompleteResponse response = metadata.backendResult.responseObject.GetContent<CutieGrowthItemCompleteResponse>();
                    // The grown cutie, the ended progress and the skill book it gave are kept, as the top scene reads them back.
                    MyUserData.Instance.AddOrUpdateUserCutie(response.userCutie);
                    MyUserData.Instance.UpdateUserCutieGrowthItemProgress(response.userCutieGrowthItemProgress);
                    MyUserData.Instance.AddOrUpdateUserSkillBook(response.userSkillBook);
                    // The caller gets the speciality updates and the tutorial story, which are not
                    // stored here, along with the skill book that was just stored.
                    onSuccess(response.specialityUpdateListInfo, response.userSkillBook, response.tutorialStory);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void InstantComplete(int cutieGrowthItemId, int? positionType, OnSuccessInstantComplete onSuccess, OnFailure onFailure)
        {
            CutieGrowthItemInstantCompleteRequest request = new CutieGrowthItemInstantCompleteRequest();
            // Unlike GrowthItemComplete, this request also sends the growth item id as
            // cutie_growth_item_id.
            request.parameters.Add("cutie_growth_item_id", cutieGrowthItemId);
            if (positionType != null)
            {
                request.parameters.Add("position_type", positionType.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The reply's speciality updates, skill book and tutorial story go straight to
                    // onSuccess. This method writes nothing to MyUserData itself.
                    CutieGrowthItemInstantCompleteResponse response = metadata.backendResult.responseObject.GetContent<CutieGrowthItemInstantCompleteResponse>();
                    onSuccess(response.specialityUpdateListInfo, response.userSkillBook, response.tutorialStory);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void CureItemConsume(int cutieCureItemId, OnSuccessCureItemConsume onSuccess, OnFailure onFailure)
        {
            CutieCureItemConsumeRequest request = new CutieCureItemConsumeRequest();
            request.parameters.Add("cutie_cure_item_id", cutieCureItemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CutieCureItemConsumeResponse response = metadata.backendResult.responseObject.GetContent<CutieCureItemConsumeResponse>();
                    // The used item is kept, as the cure dialog's count reads it back.
                    MyUserData.Instance.AddOrUpdateUserCutieCureItem(response.userCutieCureItem);
                    // After the cure item is kept, the progress from the same reply replaces the
                    // stored growth item progress.
                    MyUserData.Instance.UpdateUserCutieGrowthItemProgress(response.userCutieGrowthItemProgress);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void CutieCommonSerif(OnSuccessCutieCommonSerif onSuccess, OnFailure onFailure)
        {
            CutieCommonSerifRequest request = new CutieCommonSerifRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CutieCommonSerifResponse response = metadata.backendResult.responseObject.GetContent<CutieCommonSerifResponse>();
                    // The stories are passed through to the caller and are not stored.
                    onSuccess(response.stories);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UtilityItemConsume(long userCutieId, int specialityId, long cutieUtilityItemId, OnSuccessUtilityItemConsume onSuccess, OnFailure onFailure)
        {
            CutieUtilityItemConsumeRequest request = new CutieUtilityItemConsumeRequest();
            // The cutie and utility item ids are longs, while speciality_id is an int. All three
            // are always sent.
            request.parameters.Add("user_cutie_id", userCutieId);
            request.parameters.Add("speciality_id", specialityId);
            request.parameters.Add("cutie_utility_item_id", cutieUtilityItemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CutieUtilityItemConsumeResponse response = metadata.backendResult.responseObject.GetContent<CutieUtilityItemConsumeResponse>();
                    // The used item and the lowered cutie are kept, as the scene's item count and the list read them back.
                    MyUserData.Instance.AddOrUpdateUserCutieUtilityItem(response.userCutieUtilityItem);
                    MyUserData.Instance.AddOrUpdateUserCutie(response.userCutie);
                    // onSuccess gets the speciality updates and the userCutie from the reply,
                    // after that cutie has been stored.
                    onSuccess(response.specialityUpdateListInfo, response.userCutie);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
