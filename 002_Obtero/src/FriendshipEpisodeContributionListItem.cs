/*
 * Fills one row of a list of themes for friendship episode submissions, showing the theme's name
 * and its submission deadline.
 */
using UnityEngine;

/// <summary>
/// 思い出件名一覧アイテム
/// </summary>
public class FriendshipEpisodeContributionListItem : ListItemBase
{
    [SerializeField]
    private UILabel _themeLabel = null;         //テーマ

    [SerializeField]
    private UILabel _limitLabel = null;         //テーマ期限

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        Obtero.Models.Data.FriendshipEpisodeThemeData theme = listItemParam.val as Obtero.Models.Data.FriendshipEpisodeThemeData;

        _themeLabel.text = theme.name;
        // The deadline is formatted with a format string taken from localization, so the date
        // layout follows the current language.
        _limitLabel.text = theme.submissionEndAt.Value.ToString(Localization.instance.Get("friendship_episode_contribution_limit"));
    }
}
