/*
 * Describes the backend call that searches farms by questionnaire answers. It is a POST to a fixed
 * path with session, league_id, answer_ids and is_in_tutorial, all marked Required, and no
 * signature. parameterKeys fills _parameterKeys once and returns that cached table on every later
 * read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>ファーム・アンケート検索のリクエスト</summary>
    public class FarmSearchByQuestionnaireRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FarmSearchByQuestionnaireRequest"/> class.</summary>
        public FarmSearchByQuestionnaireRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // A fixed path. It is the only value besides one parameter key that separates this
            // request from the prefecture search.
            get { return "farm/search_by_questionnaire"; }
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
                // The null test is the only guard, so the table is built at most once for each
                // instance, not for each call.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // A fresh dictionary is created and assigned to the field before the keys are
                // added, so the next read sees the filled table.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("league_id", Requirement.Required);
                // answer_ids replaces prefecture, and the other three keys match the prefecture
                // search exactly.
                _parameterKeys.Add("answer_ids", Requirement.Required);
                _parameterKeys.Add("is_in_tutorial", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Not signed, the same as the other farm requests.
            get { return false; }
        }
    }
}
