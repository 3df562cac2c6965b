using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class TutorialService : TutorialServiceGenerated
    {
        public override void CompleteFirstTimeGame(OnSuccessCompleteFirstTimeGame onSuccess, OnFailure onFailure)
        {
            TutorialCompleteFirstTimeGameRequest request = new TutorialCompleteFirstTimeGameRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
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
            request.urlParameters.Add("avatar_id", avatarId.ToString());
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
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
            TutorialPassCheckPointRequest request = new TutorialPassCheckPointRequest();
            request.parameters.Add("uuid", uuid);
            request.parameters.Add("check_point", checkPoint);
            // TODO key challenge
            // TODO key response
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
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
