using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>釣り・参加のリクエスト</summary>
    public class FishingEnterRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FishingEnterRequest"/> class.</summary>
        public FishingEnterRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // Entry request. It needs only the session and the event.
            get { return "fishing/enter"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.POST; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Cached after the first build, so later reads return the same dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // Both keys are Required. Adding a duplicate name would make Dictionary.Add throw.
                _parameterKeys.Add("event_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Always false, so this request goes out unsigned.
            get { return false; }
        }
    }
}
