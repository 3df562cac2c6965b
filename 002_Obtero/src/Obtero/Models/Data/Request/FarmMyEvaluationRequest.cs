using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>ファーム・自己評価入力済みの取得のリクエスト</summary>
    public class FarmMyEvaluationRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FarmMyEvaluationRequest"/> class.</summary>
        public FarmMyEvaluationRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // Relative endpoint path, sent with POST even though the only parameter is the
            // session.
            get { return "farm/my_evaluation"; }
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
                // Built once and cached. Later calls return this same instance, so edits made by a
                // caller persist.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                // Session is the only key, so the request carries no other required or optional
                // parameter.
                _parameterKeys.Add("session", Requirement.Required);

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
