/*
 * Extension methods that turn the play style and talk type values of an appeal board entry into
 * fixed display strings.
 */
using UnityEngine;
using Obtero.Models.Data;

public static class UserAppealBoardLargeDataExt {

    /// <summary>
    /// プレイスタイル文言文字列の取得。
    /// </summary>
    public static string GetLabel(this UserAppealBoardLargeData.PlayStyle self) {

        // Each known PlayStyle has one fixed label. Any value not listed returns null, so callers
        // must handle null.
        switch (self) {
            case UserAppealBoardLargeData.PlayStyle.None:
                return "無指定";
            case UserAppealBoardLargeData.PlayStyle.AimAtKoshien:
                return "目標是甲子園！";
            case UserAppealBoardLargeData.PlayStyle.Enjoy:
                return "大吵大鬧般地開心！";
            case UserAppealBoardLargeData.PlayStyle.YourOwnPace:
                return "依自己步調練習！";
            case UserAppealBoardLargeData.PlayStyle.InSilence:
                return "安靜地鍛錬！";
            default:
                return null;
        }
    }

	/// <summary>
	/// 挨拶文言文字列の取得。
	/// </summary>
	public static string GetLabel(this UserAppealBoardLargeData.TalkType self) {
		
		// Same mapping for TalkType: four fixed labels, and null for any other value.
		switch(self) {
		case UserAppealBoardLargeData.TalkType.None:
			return "無指定";
		case UserAppealBoardLargeData.TalkType.Active:
			return "哇ー哇ー！";
		case UserAppealBoardLargeData.TalkType.Normal:
			return "吵吵鬧鬧";
		case UserAppealBoardLargeData.TalkType.Inactive:
			return "靜・・・";
		default:
			return null;
		}
	}
	
}
