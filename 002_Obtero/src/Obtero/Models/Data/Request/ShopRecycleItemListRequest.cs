/*
 * Describes the unsigned GET to "shop/recycle/list_info", which fetches a list in pages. It needs
 * a session, item_types, a sort_order and a sort_column, and it may carry an optional page. As in
 * the other request classes, parameterKeys builds its table once and returns the cached instance
 * after that.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 交換所商品生産(アイテムリスト)
    /// 	Parameters:
    /// 		1. page - ページ番号 - 省略した場合、1ページ目を表示する
    /// 		2. item_types - アイテムタイプ。":"区切りで入力する。0 ならボール、1 ならバット、2 ならスーパーBP、50ならイベント球、60ならイベントバット、70ならSR用クリエイトアイテム(四角形、四角円、ひし形、ひし形円)を指定できる(50 ~ 99),101ならネジ
    /// 		3. sort_order - 並び替えオーダー。昇順、降順指定
    /// 		4. sort_column - 並び替えカラム。small, light, ori, powful, fast, aai を指定可能
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Response: 交換所生産出来るアイテムのリスト(ページネーション)
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: 忍者と奥義タイプの値以外のときにエラー
    /// 	UnreachableError: 503.
    /// 		データベースプロバイダーが利用不可能です。

	/// </summary>
    
    public class ShopRecycleItemListRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopRecycleItemListRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/recycle/list_info";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                // GET is used here, as in ShopRecycleGameItemListRequest.
                return BackendRequest.RequestMethod.GET;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Only runs while the cache is null, so the five keys are added once per instance.
                // A repeated name would make Add throw.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // Optional. The summary says page 1 is returned when it is omitted.
                _parameterKeys.Add("page", Requirement.Optional);
                // Several type codes go under this one key, separated by ":". For example,
                // "0:1:101" would ask for ball, bat and screw items together, using the codes
                // listed in the summary.
                _parameterKeys.Add("item_types", Requirement.Required);
                _parameterKeys.Add("sort_order", Requirement.Required);
                _parameterKeys.Add("sort_column", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Not flagged as needing a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
