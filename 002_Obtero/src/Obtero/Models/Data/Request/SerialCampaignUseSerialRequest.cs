/*
 * Declares a POST call to "serial_campaign/use_serial" with three Required keys, "session",
 * "serial_campaign_id" and "code", and no signature. The key table is built once per instance and
 * then returned as is.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// シリアルコード入力ＡＰＩリクエストを表すクラス.
    /// </summary>
    public class SerialCampaignUseSerialRequest : AbstractRequest
    {
        /// <summary>
        /// Null until the key table is first built, then reused.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "serial_campaign/use_serial";
            }
        }

        /// <summary>
        /// POST, while the campaign list call is a GET.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the cached dictionary, so the keys below are added only on the first
                // read.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                // Both this id and the "code" after it are Required along with the session, so
                // none of the three may be left out.
                this._parameterKeys.Add("serial_campaign_id", AbstractRequest.Requirement.Required);
                this._parameterKeys.Add("code", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// No signature is required.
        /// </summary>
        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }
    }
}
