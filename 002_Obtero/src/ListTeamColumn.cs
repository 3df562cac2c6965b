/*
 * Fills a team cell with team and block names and a league icon; each widget is optional and
 * skipped when unassigned.
 */
using static Obtero.Const;
using UnityEngine;

/// <summary>
/// ListTeamRow内に入る学校列
/// </summary>
public class ListTeamColumn : MonoBehaviour
{
    public enum LeagueIconSize
    {
        Small,
        Normal,
    }

    [SerializeField] private LeagueIconSize _iconSize;
    [SerializeField] private UISprite leagueIconSprite;
    [SerializeField] private UILabel teamNameLabel;
    [SerializeField] private UILabel blockNameLabel;

    public void Setup(string teamName, string blockName, int leagueId = -1)
    {
        if (teamNameLabel != null)
            teamNameLabel.text = teamName;
        if (blockNameLabel != null)
            blockNameLabel.text = blockName;
        if (leagueIconSprite != null) {
            // The icon shows only for a positive leagueId, so the default of -1 hides it, though
            // the sprite name is still set.
            leagueIconSprite.gameObject.SetActive(0 < leagueId);
            leagueIconSprite.spriteName = GetSpriteNameLeagueIcon(leagueId, _iconSize);
            leagueIconSprite.MakePixelPerfect();
        }
    }

    private string GetSpriteNameLeagueIcon( int leagueId, LeagueIconSize size )
    {
        switch( size )
        {
            case LeagueIconSize.Small:
                return SpriteNameUtil.GetLeagueSmallIcon(leagueId);
            case LeagueIconSize.Normal:
                return SpriteNameUtil.GetLeagueIcon(leagueId);
        }
        // Reached only for an enum value other than Small or Normal, which gives an empty sprite
        // name.
        return string.Empty;
    }
}
