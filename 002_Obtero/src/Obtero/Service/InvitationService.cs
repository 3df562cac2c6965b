/*
 * Backend calls for invitations and codes: counting the friends the user invited, redeeming
 * another user's invite code, and redeeming a collaboration code. Each follows the same request,
 * Execute and callback shape. Only ByUserCode writes local state: it stores the returned inviter
 * code in MyUserData before passing the incentives on. It also attaches a device id taken from a
 * new RegisterService instance.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class InvitationService : InvitationServiceGenerated
    {
        public InvitationService () : base()
        {}

        //自分が招待したフレンド数を取得
        public override void InvitedInfo (OnSuccessInvitedInfo onSuccess, OnFailure onFailure)
        {
            var requestData = new InvitedInfoRequest();
            
            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
            
                        var response = metadata.backendResult.responseObject.GetContent<InvitedInfoResponse>();
                        
                        // Only the count is passed on.
                        onSuccess (response.invitedCount);
                    }
                    else {
                        onFailure (metadata);
                    }
                }
            );
        }


        //フレンドコードを使って、招待報酬を得る
        public override void ByUserCode (string targetUserCode, OnSuccessByUserCode onSuccess, OnFailure onFailure)
        {
            var requestData = new ByUserCodeRequest();
            requestData.parameters.Add ("target_user_code", targetUserCode);
            // The device id is fetched on every call through a new RegisterService instance.
            requestData.parameters.Add ("device_id", RegisterService.New().GetDeviceId ());

            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
                        var response = metadata.backendResult.responseObject.GetContent<ByUserCodeResponse>();

                        // The inviter code is saved before onSuccess, so the callback already sees
                        // it in MyUserData.
                        MyUserData.Instance.inviterCode = response.inviterCode;

                        onSuccess (response.incentives);

                    } else {
                        onFailure (metadata);
                    }
                }
            );
        }


        //コラボコードを使って、コラボの購入・課金アイテムを得る
        public override void CollaborationCode (string collaborationCode, OnSuccessCollaborationCode onSuccess, OnFailure onFailure)
        {
            var requestData = new CollaborationCodeRequest ();
            // The code string is sent as given, with no null or empty check.
            requestData.parameters.Add ("collaboration_code", collaborationCode);
            
            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
                        var response = metadata.backendResult.responseObject.GetContent<CollaborationCodeResponse>();
                        
                        // Unlike the other calls, the whole response object is passed on, and the
                        // caller picks the fields it needs.
                        onSuccess (response);
                    } 
                    else {
                        onFailure (metadata);
                    }
                }
            );
        }
    }
}
