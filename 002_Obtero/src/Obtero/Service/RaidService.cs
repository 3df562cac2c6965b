/*
 * Fetches raid details for an event and keeps them in a RaidState held by StateManager, creating
 * and registering that state on first access.
 */
using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class RaidService : RaidServiceGenerated
    {
        /// <summary>
		///レイドStateを取得.
		/// </summary>
		public virtual RaidState GetState()
        {
            // Returns the registered instance when one exists; otherwise it creates one and
            // registers it so later calls share the same object.
            var state = StateManager.Instance.GetState<RaidState>();
            if (state == null)
            {
                state = new RaidState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        #region API系

        /// <summary>
        ///レイド詳細取得処理.
        /// </summary>
        public override void Detail(int eventId, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            var request = new RaidDetailRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidDetailResponse>();
                    var state = GetState();
                    // The event id is set before the response is applied, so UpdateUserState runs
                    // on a state already tied to this event.
                    state.SetEvent(eventId);
                    state.UpdateUserState(content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    // Failures leave the state untouched and go straight to onFailure.
                    onFailure(metadata);
                }
            });
        }
        #endregion
    }
}
