/*
 * Describes a GET to gacha/stage as constant data: a session and a gacha group ID, both required,
 * and no signature. It has the same parameter table as the gacha detail and odds requests; only
 * the path differs.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// ガチャ演出情報
    ///
    /// ガチャ演出情報
    /// 
    /// <para>&gt;</para>&gt; @path        gacha/stage
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ガチャグループID
    /// <para>&gt;</para>&gt; gacha_group_id
    ///
    /// </summary>
    public class GachaStageRequest : AbstractRequest
    {
        public override string path
        {
            get { return "gacha/stage"; }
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
                // The null check makes the table a per-instance singleton: it is built on the
                // first read, then returned unchanged, including any entries a caller has added
                // since.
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
