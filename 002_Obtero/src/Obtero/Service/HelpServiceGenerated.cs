/*
 * Declares a single request that fetches one help section's body by id and returns it as a string
 * through OnSuccessSectionBody, or reports failure through OnFailure; New returns a fresh
 * HelpService.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class HelpServiceGenerated : AbstractService
	{
		public delegate void OnSuccessSectionBody(string body);



		public abstract void SectionBody(int helpSectionDataId, OnSuccessSectionBody onSuccess, OnFailure onFailure);


		public static HelpService New()
		{
			// Each call builds a new HelpService instance.
			return new HelpService();
		}
	}
}
