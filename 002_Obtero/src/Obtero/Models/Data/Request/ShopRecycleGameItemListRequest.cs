/*
 * Describes the unsigned GET to "shop/recycle/list_info_game_item", which fetches a list in pages.
 * It needs a session, an item_type, a sort_order and a sort_column, and it may carry an optional
 * page. The key table is built once on first read and then served from _parameterKeys.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 交換所商品生産(特訓アイテムリスト)
    /// 	Parameters:
    /// 		1. page - ページ番号 - 省略した場合、1ページ目を表示する
    /// 		2. item_type - アイテムタイプ。0 ならボール、1 ならバット、2 ならスーパーBP
    /// 		3. sort_order - 並び替えオーダー。昇順、降順指定
    /// 		4. sort_column - 並び替えカラム。small, light, ori, powful, fast, aai を指定可能
    /// 
	/// 
    /// Returns:
    /// Success:
    /// 	Status: 200.
    /// 	Response: 交換所生産出来る特訓アイテムのリスト(ページネーション)
    /// Errors:
    /// 	InitializeError: 400.
    /// 		ParameterInvalidError: 忍者と奥義タイプの値以外のときにエラー
    /// 	UnreachableError: 503.
    /// 		データベースプロバイダーが利用不可能です。

	/// </summary>
    
    public class ShopRecycleGameItemListRequest : AbstractRequest
    {
        //Common Parameterを淘汰するためにメンバ変数に用意してあります。
        //各Requestで実装する場合は、overrideしてください。
        //各データのキー保持
        private Dictionary<string, Requirement> _parameterKeys = null;
        
        public ShopRecycleGameItemListRequest() {}
        //以下必須の実装
        public override string path{
            get{
                return "shop/recycle/list_info_game_item";
            }
        }
        public override BackendRequest.RequestMethod requestMethod {
            get{
                // This is one of the few GET calls here. Most requests in this set, including the
                // purchase and sale calls, use POST.
                return BackendRequest.RequestMethod.GET;
            }
        }
        public override Dictionary<string, Requirement> parameterKeys{
            get{
                if (_parameterKeys != null)
                    return _parameterKeys;
                // Reached only when nothing is cached yet, so the five Adds run once per instance.
                // Add throws if a name is added twice.
                _parameterKeys = new Dictionary<string, Requirement>();
                
                _parameterKeys.Add("session", Requirement.Required);
                // Page is the only Optional key in this table. The summary says the first page is
                // shown when it is left out.
                _parameterKeys.Add("page", Requirement.Optional);
                // A single type value, such as 0 or 1. ShopRecycleItemListRequest instead uses the
                // plural item_types with several values.
                _parameterKeys.Add("item_type", Requirement.Required);
                _parameterKeys.Add("sort_order", Requirement.Required);
                // Both sort keys are Required even though page is not. A caller has to choose an
                // order and a column every time.
                _parameterKeys.Add("sort_column", Requirement.Required);
                
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Not marked as requiring a signature.
        /// </summary>
        public override bool isSignatureRequired{
            get{
                return false;
            }
        }
    }
}
