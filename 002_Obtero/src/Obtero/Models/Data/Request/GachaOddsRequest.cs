/*
 * Describes the unsigned GET request to gacha/odds, which needs session and gacha_group_id
 * parameters.
 */
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
    public class GachaOddsRequest : AbstractRequest
    {
        private Dictionary<string, Requirement> _parameterKeys;

        public override string                          path                { get { return "gacha/odds"; } }
        public override Beltelio.Logic.Backend.BackendRequest.RequestMethod   requestMethod       { get { return Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET; } }
        public override Dictionary<string, Requirement>     parameterKeys       
        { 
            get 
            {
                // Builds the parameter map lazily on first access and then returns the same cached
                // dictionary, so any change a caller makes to it carries over to later reads on
                // this instance.
                if ( _parameterKeys != null ) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add( "session", Requirement.Required );
                _parameterKeys.Add( "gacha_group_id", Requirement.Required );

                return _parameterKeys;
            }
        }
        public override bool                            isSignatureRequired { get { return false; } }

    }
}
