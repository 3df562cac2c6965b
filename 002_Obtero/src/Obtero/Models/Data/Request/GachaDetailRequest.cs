/*
 * Describes one backend call as constant data: a GET to gacha/detail that takes a session and a
 * gacha group ID, both marked required, and needs no signature. Every member overrides an
 * AbstractRequest member, and only the parameter table keeps state, built once per instance.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// ガシャ内容詳細
    ///
    /// ガシャの詳細情報
    /// 
    /// <para>&gt;</para>&gt; @path        gacha/detail
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ガチャグループID
    /// <para>&gt;</para>&gt; gacha_group_id
    ///
    /// </summary>
    public class GachaDetailRequest : AbstractRequest
    {
        public override string path
        {
            get { return "gacha/detail"; }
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
                // The table is built on first read and cached, so later reads return the same
                // dictionary and any change a caller makes to it persists for this object.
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
