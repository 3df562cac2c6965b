using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
    /// <summary>きずな・プロローグ読み込みのリクエスト</summary>
    public class FriendshipEpisodeRequest : AbstractRequest
    {
        /// <summary>Parameter keys to request the backend.</summary>
        private Dictionary<string, Requirement> _parameterKeys;

        /// <summary>Initializes a new instance of the <see cref="Obtero.Models.Data.Request.FriendshipEpisodeRequest"/> class.</summary>
        public FriendshipEpisodeRequest()
        {
        }

        /// <summary>Gets the path.</summary>
        public override string path
        {
            // Path under episode rather than friend, despite the class name.
            get { return "episode/friendship"; }
        }

        /// <summary>Gets the request method.</summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get { return BackendRequest.RequestMethod.GET; }
        }

        /// <summary>Gets the parameter keys.</summary>
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Built on the first read and cached. Later reads return the same instance.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }

                _parameterKeys = new Dictionary<string, Requirement>();
                // This is the only key, and unlike every other table shown, it has no session key.
                _parameterKeys.Add("friendship_episode_id", Requirement.Required);

                return _parameterKeys;
            }
        }

        /// <summary>署名の有無</summary>
        /// <value><c>true</c> 署名あり(デフォルト)；<c>false</c> 署名なし。ログイン画面などで署名を付けられないリクエストは false にする。</value>
        public override bool isSignatureRequired
        {
            // Always false, so this request is unsigned.
            get { return false; }
        }
    }
}
