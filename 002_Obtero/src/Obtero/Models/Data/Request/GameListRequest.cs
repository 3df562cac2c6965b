/*
 * Describes a GET to game/list as constant data with no signature, whose only parameter is a
 * required session. It has the smallest parameter table in this set of requests.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 試合の一覧取得
    ///
    /// 試合の一覧 今日と明日
    /// 
    /// <para>&gt;</para>&gt; @path        game/list
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    ///
    /// </summary>
    public class GameListRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/list"; }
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
                // Even this one-entry table is built once and cached, so later reads return the
                // same dictionary instance.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                // session is required here, as in every request of this group.
                _parameterKeys.Add("session", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
