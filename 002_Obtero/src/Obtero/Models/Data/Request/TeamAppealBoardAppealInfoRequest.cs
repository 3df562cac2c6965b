/*
 * Describes the unsigned GET to "team/appeal_board/appeal_info", whose only key is session. By its
 * summary, the response holds the board and its content, either of which may be null. Every
 * override returns a constant, except the lazily built single-key table.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 集めている途中のチームアピール掲示板を取得する
	/// 
	/// Parameters:
	///     session - セッショントークン
	///
	/// Returns:
	/// Success:
	/// 	Status: 200.
	/// 	Data: 掲示板(teamAppealBoard)と掲示物(teamAppealBoardContent)
	/// 		- 掲示板(teamAppealBoard)が存在しなかった場合はnullを返します
	/// 		- 掲示物(teamAppealBoardContent)が存在しなかった場合はnullを返します。テーブルのデータがない場合・管理者情報が設定されていない場合(embedも含む)はnullになります

	/// </summary>
    
    public class TeamAppealBoardAppealInfoRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public TeamAppealBoardAppealInfoRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "team/appeal_board/appeal_info";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                // Sent as GET, like the other read-only list and info calls here.
                return BackendRequest.RequestMethod.GET;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Filled only on the first read. Later reads return the same one-entry dictionary.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                // Session is the only key. No board or team ID is sent.
                _parameterKeys.Add("session", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that no signature is required.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
