using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class ExtensionService : ExtensionServiceGenerated
    {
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
            request.parameters.Add("convert_user_game_item_id", convertUserGameItemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ExtensionComposeResponse response = metadata.backendResult.responseObject.GetContent<ExtensionComposeResponse>();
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
