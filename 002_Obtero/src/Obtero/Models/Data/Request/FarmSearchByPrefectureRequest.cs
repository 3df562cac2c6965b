/*
 * Describes the backend call for the farm search by prefecture. It pairs a fixed path and the POST
 * method with a table of four parameter names, all marked Required, and turns signing off.
 * parameterKeys builds that table on its first read and stores it in _parameterKeys, so every
 * later read returns the same dictionary instance.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>ファーム・都道府県検索のリクエスト</summary>
    public class FarmSearchByPrefectureRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FarmSearchByPrefectureRequest"/> class.</summary>
        public FarmSearchByPrefectureRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // The path is a constant. It and the prefecture key are the only things that set this
            // class apart from FarmSearchByQuestionnaireRequest.
            get { return "farm/search_by_prefecture"; }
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
                // This is the cache check. Once the table exists it is handed back as is, so any
                // entry a caller adds or removes stays for the life of this object.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                // Dictionary.Add throws on a duplicate key, so each name below may appear only
                // once.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("league_id", Requirement.Required);
                // prefecture takes the slot that holds answer_ids in the questionnaire search.
                _parameterKeys.Add("prefecture", Requirement.Required);
                _parameterKeys.Add("is_in_tutorial", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Signing is turned off here, the same as in every other request in this set.
            get { return false; }
        }
    }
}
