/*
 * Declares the invitation requests a concrete service implements: applying another user's code,
 * reading how many users were invited, and redeeming a collaboration code. Each returns void and
 * reports through its own success delegate or OnFailure. New returns a fresh InvitationService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class InvitationServiceGenerated : AbstractService
	{
		/// <summary>
		/// Applying a user code hands back the campaign incentives as a list.
		/// </summary>
		public delegate void OnSuccessByUserCode(List<InvitationCampaignIncentiveLargeData> incentives);
		/// <summary>
		/// The whole CollaborationCodeResponse is passed through as is rather than split into
		/// separate fields.
		/// </summary>
		public delegate void OnSuccessCollaborationCode(CollaborationCodeResponse Content);
		public delegate void OnSuccessInvitedInfo(int invitedCount);



		public abstract void ByUserCode(string targetUserCode, OnSuccessByUserCode onSuccess, OnFailure onFailure);



		public abstract void InvitedInfo(OnSuccessInvitedInfo onSuccess, OnFailure onFailure);



		public abstract void CollaborationCode(string collaborationCode, OnSuccessCollaborationCode onSuccess, OnFailure onFailure);


		public static InvitationService New()
		{
			// Each call builds a new InvitationService instance.
			return new InvitationService();
		}
	}
}
