/*
 * Describes the backend GET call to gacha/group_odds_detail as constant data, with a session and a
 * gacha group ID both required and no signature. Apart from the path, it matches the
 * gacha/group_odds request key for key.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// ガチャグループの確率の詳細情報
    ///
    /// ガチャグループの確率の詳細情報
    /// 
    /// <para>&gt;</para>&gt; @path        gacha/group_odds_detail
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ガチャグループID
    /// <para>&gt;</para>&gt; gacha_group_id
    ///
    /// </summary>
    public class GachaGroupOddsDetailRequest : AbstractRequest
    {
        public override string path
        {
            get { return "gacha/group_odds_detail"; }
        }
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.GET; }
        }
		
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Without this check each read would allocate a fresh table, and callers that
                // compare or edit the returned dictionary would see different instances.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("gacha_group_id", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
