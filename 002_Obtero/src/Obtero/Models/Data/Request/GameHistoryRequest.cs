/*
 * Describes a GET to game/history as constant data with no signature, with a session and a date
 * parameter, both required. The method, path and flag getters return literals, and only the
 * parameter table keeps state.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// 日付から試合一覧を返す(リストを返す)
    ///
    /// 試合履歴一覧を返す
    /// 
    /// <para>&gt;</para>&gt; @path        game/history
    /// <para>&gt;</para>&gt; @method      GET
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; date
    /// <para>&gt;</para>&gt; date
    ///
    /// </summary>
    public class GameHistoryRequest : AbstractRequest
    {
        public override string path
        {
            get { return "game/history"; }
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
                // The first read builds the table and stores it; later reads return that
                // dictionary without rebuilding it.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                // This table fixes only the key name date and that it is required, not the format
                // of its value.
                _parameterKeys.Add("date", Requirement.Required);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
