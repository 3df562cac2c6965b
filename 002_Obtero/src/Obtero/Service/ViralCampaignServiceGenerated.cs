/*
 * Abstract contract for the viral campaign backend calls: fetching the campaign detail for the
 * team and user, and transferring a team by code and device id. Concrete work is left to
 * ViralCampaignService, which New returns. The protected constructor means instances come only
 * from subclasses.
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
    public abstract class ViralCampaignServiceGenerated : AbstractService
    {
        /// <summary>
        /// Success carries the campaign id, the team and user detail, and an int border line.
        /// </summary>
        public delegate void OnSuccessViralCampaignDetail(
            int viralCampaignId,
            TeamViralCampaignDetailData teamViralCampaign,
            UserViralCampaignDetailData userViralCampaign,
            int borderLine);

        public abstract void ViralCampaignDetail(
            OnSuccessViralCampaignDetail onSuccess,
            OnFailure onFailure);

        public delegate void OnSuccessViralCampaignTeamTransfer(
            TeamViralCampaignDetailData teamViralCampaign,
            UserViralCampaignDetailData userViralCampaign,
            TeamLargeData team);

        /// <summary>
        /// On success the callback receives the team and user campaign detail plus the team data.
        /// </summary>
        public abstract void ViralCampaignTeamTransfer(
            string code,
            string deviceId,
            OnSuccessViralCampaignTeamTransfer onSuccess,
            OnFailure onFailure);

        protected ViralCampaignServiceGenerated () {}

        public static ViralCampaignService New()
        {
            return new ViralCampaignService ();
        }
    }
}
