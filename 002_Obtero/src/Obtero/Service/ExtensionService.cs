/*
 * Sends extension requests through ApplicationLogic.Instance.Execute. Attach, Convert, Compose and
 * ConvertAndAttach each copy the reply's afterCoin into MyUserData.Instance.coin before onSuccess,
 * so the coin balance is current when the callback runs. Failures pass the metadata to onFailure
 * untouched. CheckPopUpSkillLevelUpAttachConfirmWindow makes no request: it runs onDecide at once
 * when no skill would change, and otherwise only after Yes in a confirm dialog.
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
    public class ExtensionService : ExtensionServiceGenerated
    {
        /// <summary>
        /// Returns the ExtensionState from StateManager, creating and registering one if it is
        /// absent, so the result is never null.
        /// </summary>
        public ExtensionState GetState()
        {
            ExtensionState state = StateManager.Instance.GetState<ExtensionState>();
            if (state == null)
            {
                state = new ExtensionState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        /// <summary>
        /// Converts a game item (or uses a user extension) and attaches it to the game item in one
        /// call.
        /// </summary>
        public void ConvertAndAttach(long userGameItemId, long? convertUserGameItemId, long? userExtensionId, Action<UserGameItemLargeData> onSuccess, OnFailure onFailure)
        {
            ExtensionConvertAndAttachRequest request = new ExtensionConvertAndAttachRequest();
            request.parameters.Add("user_game_item_id", userGameItemId);
            // Either source id, both or neither may be sent, since nothing here requires one of
            // them.
            if (convertUserGameItemId != null)
            {
                request.parameters.Add("convert_user_game_item_id", convertUserGameItemId.Value);
            }
            if (userExtensionId != null)
            {
                request.parameters.Add("user_extension_id", userExtensionId.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ExtensionConvertAndAttachResponse response = metadata.backendResult.responseObject.GetContent<ExtensionConvertAndAttachResponse>();
                    // The coin balance is updated before onSuccess, so the callback sees the value
                    // after the operation.
                    MyUserData.Instance.coin = response.afterCoin;
                    onSuccess(response.userGameItem);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Attaching replaces the game item's skills with the extension's; when a skill the item
        /// has would be replaced by a different one, the player confirms first.
        /// </summary>
        public void CheckPopUpSkillLevelUpAttachConfirmWindow(SkillData normalSkill, SkillData activeSkill, SkillData extensionNormalSkill, SkillData extensionActiveSkill, Action onDecide)
        {
            // Example: an item normal skill with id 5 and an extension normal skill with id 7 open
            // the dialog. Ids 5 and 5, or an item with no normal skill, do not. The active pair is
            // checked the same way, and either pair alone is enough.
            bool isReplaced = IsReplaced(normalSkill, extensionNormalSkill) || IsReplaced(activeSkill, extensionActiveSkill);
            if (!isReplaced)
            {
                onDecide();
                return;
            }
            // The No button has a null action, so declining never calls onDecide; onDecide runs
            // only from Yes.
            DialogWindow.Open(
                Localization.instance.Get("training_room_attach_confirm_title"),
                Localization.instance.Get("training_room_skill_overwrite_confirm_message"),
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => { onDecide(); }, SeId.OK, true));
        }

        private static bool IsReplaced(SkillData skill, SkillData extensionSkill)
        {
            // A null on either side means no replacement, so an empty slot on the item, or an
            // extension without that skill, never triggers the dialog.
            return skill != null && extensionSkill != null && skill.id != extensionSkill.id;
        }

        public override void Attach(long userGameItemId, long userExtensionId, OnSuccessAttach onSuccess, OnFailure onFailure)
        {
            ExtensionAttachRequest request = new ExtensionAttachRequest();
            request.parameters.Add("user_game_item_id", userGameItemId);
            request.parameters.Add("user_extension_id", userExtensionId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ExtensionAttachResponse response = metadata.backendResult.responseObject.GetContent<ExtensionAttachResponse>();
                    // Attach also returns the updated extension alongside the item.
                    MyUserData.Instance.coin = response.afterCoin;
                    onSuccess(response.userGameItem, response.userExtension);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Convert(long userGameItemId, OnSuccessConvert onSuccess, OnFailure onFailure)
        {
            ExtensionConvertRequest request = new ExtensionConvertRequest();
            request.parameters.Add("user_game_item_id", userGameItemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ExtensionConvertResponse response = metadata.backendResult.responseObject.GetContent<ExtensionConvertResponse>();
                    // Convert returns only the resulting user extension, after updating coins the
                    // same way.
                    MyUserData.Instance.coin = response.afterCoin;
                    onSuccess(response.userExtension);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Compose(long userGameItemId, long convertUserGameItemId, OnSuccessCompose onSuccess, OnFailure onFailure)
        {
            ExtensionComposeRequest request = new ExtensionComposeRequest();
            request.parameters.Add("user_game_item_id", userGameItemId);
            // Unlike ConvertAndAttach, both ids are required here and always sent.
            request.parameters.Add("convert_user_game_item_id", convertUserGameItemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ExtensionComposeResponse response = metadata.backendResult.responseObject.GetContent<ExtensionComposeResponse>();
                    MyUserData.Instance.coin = response.afterCoin;
                    onSuccess(response.userGameItem);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
