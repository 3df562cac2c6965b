/*
 * Declares a GET call to "serial_campaign/list_info" that needs only a Required "session" key and
 * no signature. The key table is made on the first read and cached for later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>
    /// シリアルコード商品一覧画面表示APIリクエストを表すクラス.
    /// </summary>
    public class SerialCampaignListInfoRequest : AbstractRequest
    {
        /// <summary>
        /// Cached key table, created lazily.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys = null;

        /// <summary>
        /// Path.
        /// </summary>
        public override string path
        {
            get
            {
                return "serial_campaign/list_info";
            }
        }

        /// <summary>
        /// GET, while the use-serial call is a POST.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Reuses the dictionary already built for this instance.
                if (this._parameterKeys != null)
                {
                    return this._parameterKeys;
                }
                this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
                // The only key is the session, so the list call declares no filter.
                this._parameterKeys.Add("session", AbstractRequest.Requirement.Required);
                return this._parameterKeys;
            }
        }

        /// <summary>
        /// Marked as not needing a signature.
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
