using System.Collections.Generic;

namespace GalleTec.IAP
{
    /// <summary>
    /// rewardList here holds string entries, unlike IAPReward's ProductEntity list, and its order
    /// is the display order.
    /// </summary>
    public interface IAPShop
    {
        /// <summary>
        /// アイテムリスト（上から表示順に）
        /// </summary>
        List<string> rewardList { get; set; }

        /// <summary>
        /// ショップID（現在表示すべきショップID）
        /// </summary>
        int shopId { get; set; }

        /// <summary>
        /// 現在のショップの前に開放されているショップID, IAPData.SHOP_ID_NONEが返ってくるときは前に開放されているショップがない
        /// </summary>
        int preShopId { get; set; }

        /// <summary>
        /// 現在のショップの後に開放されているショップID, IAPData.SHOP_ID_NONEが返ってくるときは後に開放されているショップがない
        /// </summary>
        int nextShopId { get; set; }
    }
}
