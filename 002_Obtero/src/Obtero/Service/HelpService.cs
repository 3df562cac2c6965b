/*
 * Fetches the body of one help section from the backend by its data id, passes only response.body
 * to onSuccess and the metadata to onFailure, and keeps no state.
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
    public class HelpService : HelpServiceGenerated
    {
        public HelpService () : base()
        {}


		public override void SectionBody(int helpSectionDataId, OnSuccessSectionBody onSuccess, OnFailure onFailure)
		{
			var requestData = new HelpSectionBodyRequest();
			// The id goes out unchanged; no range check is made here.
			requestData.parameters.Add ("help_section_data_id", helpSectionDataId);

			ApplicationLogic.Instance.Execute (
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent<HelpSectionBodyResponse>();
						onSuccess (
							response.body
						);
					}
					else {
						onFailure (metadata);
					}
				}
			);
		}
    }
}
