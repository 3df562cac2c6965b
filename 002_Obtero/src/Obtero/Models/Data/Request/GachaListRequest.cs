/*
 * Describes a GET to gacha/list as constant data with no signature. Only the session is required;
 * gacha_type and gacha_group_id are both marked optional, so this is the one gacha request here
 * where the group ID may be left out.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// ガシャ一覧
    ///
    /// ガシャの一覧
    /// 
    /// <para>&gt;</para>&gt; @path        gacha/list
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ガチャタイプ
    /// <para>&gt;</para>&gt; gacha_type
    /// <para>&gt;</para>&gt; ガチャグループID
    /// <para>&gt;</para>&gt; gacha_group_id
    ///
    /// </summary>
    public class GachaListRequest : AbstractRequest
    {
        public override string path
        {
            get { return "gacha/list"; }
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
                // The table is cached after the first read, so the same dictionary comes back each
                // time and edits by one caller are seen by every later reader of this instance.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("gacha_type", Requirement.Optional);
                _parameterKeys.Add("gacha_group_id", Requirement.Optional);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
