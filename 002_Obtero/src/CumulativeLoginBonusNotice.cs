/*
 * Fills the cumulative login bonus notice: the icon takes the next cumulative bonus from the given
 * data, three labels take localized texts, and the day count label takes the remaining-day count
 * read from the user's data.
 */
using UnityEngine;

/// <summary>ログインボーナススライド画面で表示する累計ログインボーナスのお知らせ</summary>
public class CumulativeLoginBonusNotice : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private ItemIcon _bonusIcon;

    [SerializeField]
    private UILabel _noticeLabel;

    [SerializeField]
    private UILabel _remainDaysPrefixLabel;

    [SerializeField]
    private UILabel _remainDaysSuffixLabel;

    [SerializeField]
    private UILabel _bonusDaysCountLabel;

    public void Setup(Obtero.Models.Data.CumulativeLoginBonusProductLargeData bonus)
    {
        _bonusIcon.SetData(bonus.nextCumulativeLoginBonus);
        _remainDaysPrefixLabel.text = Localization.instance.Get("login_bonus_cumulative_bonus_remain_prefix_label");
        _remainDaysSuffixLabel.text = Localization.instance.Get("login_bonus_cumulative_bonus_remain_suffix_label");
        _noticeLabel.text = Localization.instance.Get("login_bonus_cumulative_bonus_explanation_label");
        int? remainDaysCount = Obtero.Models.Data.MyUserData.Instance.GetNextCumulativeLoginBonusRemainDaysCount();
        // When the user data returns no remaining-day count, the label shows "-" instead of a
        // number.
        _bonusDaysCountLabel.text = remainDaysCount.HasValue ?
            Obtero.Models.Data.MyUserData.Instance.GetNextCumulativeLoginBonusRemainDaysCount().ToString() : "-";
    }
}
