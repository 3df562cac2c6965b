/*
 * Describes the unsigned POST to "signup", which registers a new user. It is the largest table in
 * this set, with ten keys, and none of them is session, because no session exists yet. A
 * challenge, response, uuid and device_id travel together with profile fields. As elsewhere, the
 * key table is built once and cached per instance.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 新規ユーザー登録を行う(marge.phpなので引数がめっちゃある)

    /// 	Parameters:
    /// 		1. challenge - device_idを再計算した結果をチャレンジとして打つ
    /// 		2. response - GETされるのを期待される出力結果(Base64文字列で有ることを期待する)
    /// 		3. uuid - ユーザーのUUID
    /// 		4.user_name - ユーザ名
    /// 		5. player_name - プレイヤー名
    /// 		6. position_type - プレイヤー位置タイプ
    /// 		7. avatar_id - アイコンのID
    /// 		8. target_user_code - 紹介者のユーザーコード
    /// 		9. received_fielding_gauge - ライバル値
    /// 		10. device_id - ハードウェアのid
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: ユーザ情報やSNSリンク情報が返される。
    /// 		targetUser: refarelシステムマスター情報取得APIの出力形式と対応。紹介者ユーザー。紐付けSNSの警告メッセンジャー文(2つある)
    /// 		user: user情報
    /// 		card: userCardのリンク情報。nullしかないので不要
    /// 		facebook: userSnsLinkのfacebookの情報が入ってる.リンクがなければ500
    /// 		twitter: userSnsLinkのtwitterの情報。リンクがなければエラー。
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: パラメータが存在しない、不正な値である
    /// 		DeviceIdError: device_idが不正である

	/// </summary>
    
    public class SignupRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public SignupRequest() {}
        //以下必須の実装
        public override string path{
            get{
                // A bare path with no segment prefix, unlike the "shop/…" and "showdown/…" paths.
                return "signup";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                return BackendRequest.RequestMethod.POST;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Filled only while _parameterKeys is null. Each of the ten Adds runs once per
                // instance, and Dictionary.Add throws on a repeated name.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                // The first key is challenge, not session. The summary ties the challenge to a
                // recomputation of the device_id, and expects the response to be a Base64 string.
                _parameterKeys.Add("challenge", Requirement.Required);
                _parameterKeys.Add("response", Requirement.Required);
                _parameterKeys.Add("uuid", Requirement.Required);
                _parameterKeys.Add("user_name", Requirement.Required);
                _parameterKeys.Add("player_name", Requirement.Required);
                _parameterKeys.Add("position_type", Requirement.Required);
                _parameterKeys.Add("avatar_id", Requirement.Required);
                // This is the only Optional key. The referrer's code can be left out when the user
                // has no referrer.
                _parameterKeys.Add("target_user_code", Requirement.Optional);
                _parameterKeys.Add("received_fielding_gauge", Requirement.Required);
                // Required alongside challenge and response. The summary lists DeviceIdError for a
                // bad value here.
                _parameterKeys.Add("device_id", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Reports that signup needs no signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
