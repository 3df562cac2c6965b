/*
 * Dialog for choosing which ranking the ranking screen shows. Each tap handler writes a ranking
 * type into the shared _param and submits through the base dialog. After the scene starts and
 * after the pull-down closes, the button whose index equals the current type's integer value is
 * disabled, so the inspector order of _buttons must follow the enum.
 */
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// ランキング画面表示ランキングの選択ダイアログ.
/// </summary>
public class InterleagueRankingFormDialogWindow : TeamRankingFormDialogWindow
{
    [SerializeField]
    private Button[] _buttons = null;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnSelectRankingTypeTeam", "OnSelectRankingTypeInterleagueBlock", "OnSelectRankingTypeInterleagueTeam");
    }

    public override void StartScene()
    {
        base.StartScene();

        // Skipped when the type's integer value is at or past the end of the array, so a type
        // without a button leaves every button enabled.
        if (_param != null && (int)_param.rankingType < _buttons.Length)
        {
            _buttons[(int)_param.rankingType].IsEnabled = false;
        }
    }

    protected override void OnClosePullDown()
    {
        base.OnClosePullDown();

        if (_param != null && (int)_param.rankingType < _buttons.Length)
        {
            _buttons[(int)_param.rankingType].IsEnabled = false;
        }
    }

    /// <summary>
    /// These handler names are passed as strings to WireTaps in Awake, so renaming one means
    /// changing that call as well.
    /// </summary>
    public void OnSelectRankingTypeTeam()
    {
        _param.rankingType = TeamRankingScene.RankingType.Team;
        OnTapSubmit();
    }

    public void OnSelectRankingTypeInterleagueBlock()
    {
        _param.rankingType = TeamRankingScene.RankingType.InterleagueBlock;
        OnTapSubmit();
    }

    public void OnSelectRankingTypeInterleagueTeam()
    {
        _param.rankingType = TeamRankingScene.RankingType.InterleagueTeam;
        OnTapSubmit();
    }
}
