/*
 * Static checks that decide whether reward offers are shown. A reward shows only when all of these
 * hold: its game function is enabled, isAppleGuard is false, the user's isShowRewards list is
 * non-empty, and that list contains the reward's type.
 */
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using System.Collections.Generic;
public static class ExternalRewardManager
{
    public static bool IsShowReward(ApplicationLogic.GameFunction reward)
    {
        bool isEnableCAR = ApplicationLogic.IsEnableGameFunction(reward);
        bool isAppleGuard = ApplicationLogic.Instance.isAppleGuard;
        return isEnableCAR && !isAppleGuard;
    }

    public static bool IsUserShownReward()
    {
        List<ExternalRewardType> isShowRewards = MyUserData.Instance.isShowRewards;
        // A null list counts as empty, so the user then sees no rewards.
        return isShowRewards != null && 0 < isShowRewards.Count;
    }

    /// <summary>
    /// CARは表示するべきか
    /// </summary>
    /// <returns></returns>
    public static bool IsUserShownCAR()
    {
        

        List<ExternalRewardType> isShowRewards = MyUserData.Instance.isShowRewards;
        // The null check repeats the one in IsUserShownReward and keeps Contains from being called
        // on null.
        return IsShowReward(ApplicationLogic.GameFunction.Enable_CAR) && IsUserShownReward() && isShowRewards != null && isShowRewards.Contains(ExternalRewardType.CAR);
    }

    /// <summary>
    /// AppDriverは表示するべきか
    /// </summary>
    /// <returns></returns>
    public static bool IsUserShownAppDriver()
    {
        List<ExternalRewardType> isShowRewards = MyUserData.Instance.isShowRewards;
        return IsShowReward(ApplicationLogic.GameFunction.Enable_Appdriver) && IsUserShownReward() && isShowRewards != null && isShowRewards.Contains(ExternalRewardType.AppDriver);
    }

}
