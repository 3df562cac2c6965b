/*
 * Describes the unsigned GET for a master data JSON file, chosen by device and file name. The path
 * holds no fixed route, only two colon-prefixed segments. The two keys in the table share those
 * segment names exactly. No session key is declared, and the table is built once and cached.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// GMの自動生成jsonからマスタデータを取る
    /// 	Parameters:
    /// 		1. device - android, ios
    /// 		2. file_name - jsonファイル名
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Data: 引数でdevice、file_name指定されたマスターデータ
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: 引数が正しくない

	/// </summary>
    
    public class StartupJsonRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public StartupJsonRequest() {}
        //以下必須の実装
        public override string path{
            get{
                // Both segments are placeholders. Their names match the device and file_name keys
                // below, so renaming a key without renaming the matching segment breaks that
                // match.
                return ":device/:file_name";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                return BackendRequest.RequestMethod.GET;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Built on the first read only. Later reads return the same dictionary.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                // The summary gives the allowed values as android and ios.
                _parameterKeys.Add("device", Requirement.Required);
                _parameterKeys.Add("file_name", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// No signature is marked as needed.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
