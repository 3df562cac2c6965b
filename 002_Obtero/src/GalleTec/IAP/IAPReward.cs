/*
 * Reward holding product entities with their amounts included, and an integer index that sets its
 * display position.
 */
using System.Collections.Generic;

namespace GalleTec.IAP
{
    public interface IAPReward
    {
        /// <summary>
        /// 個数込みの報酬LIST
        /// </summary>
        List<Obtero.Models.Data.ProductEntity> rewardList { get; set; }

        /// <summary>
        /// 表示順
        /// </summary>
        int index { get; set; }
    }
}
