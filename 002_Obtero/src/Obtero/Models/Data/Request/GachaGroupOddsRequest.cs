/*
 * Holds a GET to gacha/group_odds as constant data: no signature, and a session plus a gacha group
 * ID, both required. The path getter, method getter and signature flag return literals, while the
 * parameter table is made once and reused.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// ガチャグループの確率情報
    ///
    /// ガチャグループの確率情報
    /// 
    /// <para>&gt;</para>&gt; @path        gacha/group_odds
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ガチャグループID
    /// <para>&gt;</para>&gt; gacha_group_id
    ///
    /// </summary>
    public class GachaGroupOddsRequest : AbstractRequest
    {
        public override string path
        {
            get { return "gacha/group_odds"; }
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
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                // Dictionary.Add throws ArgumentException on a duplicate key, so each name can be
                // listed only once; a repeated line would fail on the first read.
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
