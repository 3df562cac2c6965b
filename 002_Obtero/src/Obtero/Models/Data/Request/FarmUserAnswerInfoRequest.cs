using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>ファーム・ユーザーの回答の取得のリクエスト</summary>
    public class FarmUserAnswerInfoRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FarmUserAnswerInfoRequest"/> class.</summary>
        public FarmUserAnswerInfoRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // POST endpoint whose only parameter is the session.
            get { return "farm/user_answer_info"; }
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
                // Cached after the first build, so every later read shares this same dictionary.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                // Session is the only key in this table.
                _parameterKeys.Add("session", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Always false, so this request is sent without a signature.
            get { return false; }
        }
    }
}
