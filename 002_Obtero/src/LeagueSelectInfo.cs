/*
 * Drives one league button on the league select screen. Awake attaches an NGUI UIButtonMessage
 * that calls OnTapLeague on click; SetUp either hides the button for a non-positive id or shows
 * the league sprite, minimum rank and an enabled or greyed style, and OnTapLeague passes the
 * stored id to the stored callback.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;

public class LeagueSelectInfo : MonoBehaviour
{
    [SerializeField] private UISprite _leagueSprite;
    [SerializeField] NumberImage _rankNumber;
    [SerializeField] private ColorSelector[] _colorSelectors;

    public delegate void SelectLeague(int leagueId);
    private SelectLeague _selectLeague;
    /// <summary>
    /// -1 until SetUp; ids of 0 or below count as no league.
    /// </summary>
    private int _leagueId = -1;

    void Awake()
    {
        // as the scene file wired
        UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapLeague";
    }

    public void SetUp(int leagueId, int rank, SelectLeague selectLeague, bool canChangeLeague, bool isFarm = false)
    {
        _leagueId = leagueId;
        _selectLeague = selectLeague;

        // LeagueChangeSelectLeagueScene passes -1 for unused slots, which are hidden here.
        bool active = leagueId > 0;

        if(!active) 
        {
            this.gameObject.SetActive(false);
            return;
        }
        _leagueSprite.spriteName = SpriteNameUtil.GetLeagueSelectButtonSpriteName(leagueId);
		_leagueSprite.MakePixelPerfect();

        // canChangeLeague only changes colours; taps stay enabled.
        _rankNumber.color = canChangeLeague ? Color.white : Color.gray;
        _rankNumber.SetNumber(rank);

        foreach (ColorSelector selector in _colorSelectors)
        {
            selector.ColorName = canChangeLeague ? ColorSelector.defaultColorName : "btn_disable";
        }
    }

    private void OnTapLeague() 
    {
        // Taps on a hidden or unset button do nothing.
        if(_selectLeague != null && _leagueId > 0) 
        {
            _selectLeague(_leagueId);
        }
    }
}
