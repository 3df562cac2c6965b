/*
 * Defines the backend call that draws a gacha as constant data: a POST to gacha/draw with no
 * signature. Its parameter table marks session, gacha_id and position_type as required and
 * gacha_draw_action_id as optional. The table is the only state and is built once per instance on
 * first read.
 */
namespace Obtero.Models.Data.Request
{
    using System.Collections.Generic;
    using Beltelio.Logic.Backend;

    /// <summary>
    /// ガシャ引く
    ///
    /// ガチャを引く。ガチャには課金と無料がある
    /// 
    /// <para>&gt;</para>&gt; @path        gacha/draw
    /// <para>&gt;</para>&gt; @method      POST
    /// <para>&gt;</para>&gt; @signature   false
    ///
    /// <para>&gt;</para>&gt; 
    /// <para>&gt;</para>&gt; session
    /// <para>&gt;</para>&gt; ガチャID
    /// <para>&gt;</para>&gt; gacha_id
    /// <para>&gt;</para>&gt; ポジションタイプ
    /// <para>&gt;</para>&gt; position_type
    /// <para>&gt;</para>&gt; ガシャ引くアクションID
    /// <para>&gt;</para>&gt; gacha_draw_action_id
    ///
    /// </summary>
    public class GachaDrawRequest : AbstractRequest
    {
        public override string path
        {
            get { return "gacha/draw"; }
        }
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.POST; }
        }
		
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Because of this cache, every read after the first returns the same dictionary
                // instance, so entries added by a caller stay.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add("session", Requirement.Required);
                _parameterKeys.Add("gacha_id", Requirement.Required);
                _parameterKeys.Add("position_type", Requirement.Required);
                // This is the only Optional entry here; the other three keys are Required.
                _parameterKeys.Add("gacha_draw_action_id", Requirement.Optional);
                return _parameterKeys;
            }
        }
		
        public override bool isSignatureRequired
        {
            get { return false; }
        }
    }
}
