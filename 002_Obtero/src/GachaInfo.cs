/*
 * Wraps gacha data from the server with the player's progress for display. GachaGroupInfo pairs a
 * group with the player's record for it and fills in a fresh record when none is given. From these
 * it derives the open state, the remaining draws, and the end-time text together with the moment
 * that text next needs rebuilding. GachaInfo does the same for a single gacha, adding the optional
 * draw action and its two featured items, and CheckErrorData reports inconsistent combinations of
 * these.
 */
using UnityEngine;
using Obtero.Models.Data;
using Beltelio.Util;

//==============================================================================
//
//==============================================================================
public class GachaGroupInfo {
    public Obtero.Models.Data.GachaGroupData gachaGroup {
        get;
        private set;
    }
    public Obtero.Models.Data.UserGachaGroupData userGachaGroup {
        get;
        private set;
    }

    //システムメッセージ表示用
    private string _dateTimeFormat = Localization.instance.Get("gacha_date_time_format");
    /// <summary>
    /// The localized formats are looked up once, when the instance is constructed.
    /// </summary>
    private string _remainingTimeFormatInDay = Localization.instance.Get("gacha_remaining_time_format_in_day");
    private string _remainingTimeFormatInHour = Localization.instance.Get("gacha_remaining_time_format_in_hour");
    private string _remainingTimeFormatEnd = Localization.instance.Get("gacha_remaining_time_format_end");

    /// <summary>
    /// The record is normalised here so that the other members never see a null userGachaGroup.
    /// </summary>
    public GachaGroupInfo(Obtero.Models.Data.GachaGroupData gachaGroup, Obtero.Models.Data.UserGachaGroupData userGachaGroup = null) {
        this.gachaGroup = gachaGroup;
        //ユーザーデータがない場合も正しく判定できるように、初期化時にこちらの方でデータ補完を行う
        UpdateUserGachaGroup(userGachaGroup);
    }

    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    public void UpdateUserGachaGroup(Obtero.Models.Data.UserGachaGroupData userGachaGroup) {
        //値がなければ、初期値状態にする
        if (userGachaGroup == null) {
            // The default record has no draws and takes the group's own end time, so the limit and
            // end-time checks fall back to the group's values.
            userGachaGroup = new Obtero.Models.Data.UserGachaGroupData();
            userGachaGroup.gachaGroupId = gachaGroup.id;
            userGachaGroup.drawCount = 0;
            userGachaGroup.endAt = gachaGroup.endAt;
        }

        //自身が保持に更新
        this.userGachaGroup = userGachaGroup;
    }
    
    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    public bool IsOpen() {
        // Uses the record's end time rather than the group's, so a per-player end time decides
        // when the group closes.
        return Obtero.TermExt.IsOpen(gachaGroup.startAt, userGachaGroup.endAt);
    }

    /// <summary>
    /// True once the recorded draws reach the limit: with a limit of 10, a count of 10 or more
    /// counts as limited.
    /// </summary>
    public bool IsDrawLimit() {
        if (gachaGroup.HasDrawLimit()) {
            return gachaGroup.GetDrawLimit() <= userGachaGroup.drawCount;
        }
        return false;
    }

    /// <summary>
    /// -1 means no limit; otherwise the count is floored at 0, so a limit of 10 with 12 draws gives
    /// 0 instead of -2.
    /// </summary>
    public int GetRemainDrawCount() {
        if (!gachaGroup.HasDrawLimit()) {
            return -1;
        }

        int remainCount = gachaGroup.GetDrawLimit() - userGachaGroup.drawCount;
        return Mathf.Max(remainCount, 0);
    }

    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    public string GetEndAtString(string remainingTimeColorCode, out System.DateTime nextUpdateAt) {
        // Returns the formatted end date plus a remaining-time suffix and sets nextUpdateAt to
        // when the text should next be rebuilt; MinValue is used where no later change is due.
        if (gachaGroup.endAtDisplayType == GachaGroupData.EndAtDisplayType.None) {
            nextUpdateAt = System.DateTime.MinValue;
            return string.Empty;
        }

        // Worked case: with 5 h 12 min 30 s left, the in-day text shows 5 and 12 and refreshes
        // after 31 s, when 5 h 11 min 59 s remain and the minute changes; under an hour, the text
        // shows minutes and seconds and refreshes every second.
        System.DateTime endAt = userGachaGroup.endAt;
        System.DateTime now = DateTimeUtil.Now;
        System.TimeSpan diffValue = endAt - now;

        string remainingTime = string.Empty;

        // Once the end time is reached, only the end suffix is added and refreshing stops.
        if (diffValue.TotalSeconds <= 0f) {
            remainingTime = string.Format(_remainingTimeFormatEnd, remainingTimeColorCode);
            nextUpdateAt = System.DateTime.MinValue;
        }
        else if (gachaGroup.endAtDisplayType == GachaGroupData.EndAtDisplayType.DateTimeAndRemainingTime) {
            //残り時間の表示
            if (diffValue.TotalHours < 1.0) {
                //残り一時間を切った
                remainingTime = string.Format(_remainingTimeFormatInHour, remainingTimeColorCode, diffValue.Minutes, diffValue.Seconds);
                
                //毎秒更新
                nextUpdateAt = now.AddSeconds(1);
            }
            else if (diffValue.TotalDays < 1.0) {
                //残り一日を切った
                remainingTime = string.Format(_remainingTimeFormatInDay, remainingTimeColorCode, diffValue.Hours, diffValue.Minutes);
                
                //分が変わるタイミングで更新
                nextUpdateAt = now.AddSeconds(diffValue.Seconds + 1);
            }
            else {
                // With a day or more left no suffix is shown; the refresh falls at the end time
                // minus one day plus one second, when 23:59:59 remain and the in-day text takes
                // over.
                nextUpdateAt = endAt.AddDays(-1).AddSeconds(1);
            }
        }
        else {
            // Date-only display: the next change is the end itself, when the end suffix takes
            // over.
            nextUpdateAt = endAt;
        }
        // The date uses the localized format and DateTimeUtil's culture; remainingTime is empty in
        // the date-only and multi-day cases.
        return endAt.ToString(_dateTimeFormat, DateTimeUtil.cultureInfo) + remainingTime;
    }
    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    public void GetOverridePriceAndDrawNum(GachaInfo gachaInfo, out int price, out int drawNum) {
        // Both values come from the group's price and drawNum.
        price = gachaGroup.price;
        drawNum = gachaGroup.drawNum;
    }
}
//ガチャ箱
public class GachaInfo {
    public Obtero.Models.Data.GachaData gachaData {
        get;
        private set;
    }
    public Obtero.Models.Data.UserGachaData userGachaData {
        get;
        private set;
    }
    public Obtero.Models.Data.GachaDrawActionData gachaDrawActionData {
        get;
        private set;
    }
    public Obtero.Models.Data.GachaGameItemData fielderGameItemData {
        get;
        private set;
    }
    public Obtero.Models.Data.GachaGameItemData pitcherGameItemData {
        get;
        private set;
    }

    public GachaInfo(Obtero.Models.Data.GachaData gachaData, Obtero.Models.Data.UserGachaData userGachaData = null, Obtero.Models.Data.GachaDrawActionData gachaDrawActionData = null, Obtero.Models.Data.GachaGameItemData fielderGameItemData = null, Obtero.Models.Data.GachaGameItemData pitcherGameItemData = null) {
        this.gachaData = gachaData;
        UpdateUserGacha(userGachaData, gachaDrawActionData);
        this.fielderGameItemData = fielderGameItemData;
        this.pitcherGameItemData = pitcherGameItemData;
    }

    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    public void UpdateUserGacha(Obtero.Models.Data.UserGachaData userGachaData, Obtero.Models.Data.GachaDrawActionData gachaDrawActionData) {
        //値がなければ、初期値状態にする
        if (userGachaData == null) {
            // Default record: not flagged for a draw action and with an action count of 0.
            userGachaData = new Obtero.Models.Data.UserGachaData();
            userGachaData.gachaId = gachaData.id;
            userGachaData.isDrawAction = false;
            userGachaData.drawActionCount = 0;
        }

        //自身に更新
        this.userGachaData = userGachaData;
        // The draw action is replaced even with null, so an update can remove it.
        this.gachaDrawActionData = gachaDrawActionData;
    }

    public bool HasDrawAction() {
        return (gachaDrawActionData != null);
    }

    public Obtero.Models.Data.GachaDrawActionData GetNextDrawActionData() {
        // The action is offered only while the player's record is flagged for it.
        return (userGachaData.isDrawAction) ? gachaDrawActionData : null;
    }

    public int? GetFeaturedGameItemId() {
        if (HasDrawAction()) {
            return fielderGameItemData.gameItemId;
        }
        return null;
    }

    //------------------------------------------------------------------
    //
    //------------------------------------------------------------------
    public bool CheckErrorData() {
        //引くと、ドロー情報なしになるエラー
        if (userGachaData.isDrawAction) {
            // First inconsistency: the record expects a draw action but no action data is held.
            if (!HasDrawAction()) {
                return true;
            }
        }

        //ドローアクションがあるのにアイテム情報がないエラー
        if (HasDrawAction()) {
            // Second inconsistency: an action exists but either featured item is missing; either
            // case makes the method return true.
            if (fielderGameItemData == null || pitcherGameItemData == null) {
                return true;
            }
        }
        return false;
    }
}
