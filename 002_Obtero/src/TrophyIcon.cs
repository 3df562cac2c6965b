/*
 * Draws a trophy icon for either a player trophy or a team trophy. Setting either property stores
 * the data, records its category and redraws. A player trophy shows the background and buckle
 * under the player root and hides the team icon, and a team trophy does the reverse. Setting one
 * property leaves the other's data in place, but only the category chosen last is drawn. Each
 * sprite is resized with MakePixelPerfect in the continuation after its Show call completes.
 */
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Models.Data;
using UnityEngine;

public class TrophyIcon : BaseScript
{
    #region SerializeField
    [SerializeField]
    private GameObject _playerTrophyRoot;
    [SerializeField]
    private UISprite _trophyBackground;
    [SerializeField]
    private UISprite _trophyBuckle;
    [SerializeField]
    private UISprite _teamTrophyIcon;
    #endregion
    
    public enum TrophyCategory
    {
        Player,
        Team,
    }
    
    
    private TrophyCategory _trophyCategory;
    private PlayerTrophyLargeData _playerTrophyData;
    private TeamTrophyLargeData _teamTrophyData;

    public PlayerTrophyLargeData playerTrophyData
    {
        get { return _playerTrophyData; }
        set
        {
            _playerTrophyData = value;
            _trophyCategory = TrophyCategory.Player;
            UpdateTrophyIcon();
        }
    }

    public TeamTrophyLargeData teamTrophyData
    {
        get { return _teamTrophyData; }
        set
        {
            _teamTrophyData = value;
            _trophyCategory = TrophyCategory.Team;
            UpdateTrophyIcon();
        }
    }

    private void UpdateTrophyIcon()
    {
        switch (_trophyCategory)
        {
            case TrophyCategory.Player:
                PlayerTrophySet();
                break;
            case TrophyCategory.Team:
                TeamTrophySet();
                break;
        }
    }

    //プレイヤートロフィーをセットする
    private void PlayerTrophySet()
    {
        // With null data nothing is changed, so the previous visuals remain.
        if (_playerTrophyData == null)
        {
            return;
        }
        _playerTrophyRoot.SetActive(true);
        _teamTrophyIcon.gameObject.SetActive(false);
        switch (_playerTrophyData.parameterType)
        {
            case TrophyData.ParameterType.Game:
            {
                var gameTrophyParameters = _playerTrophyData.GetTypedParameter<GamePlayerTrophyParametersData>();
                // Without typed parameters the player root stays visible but its sprites are not
                // changed.
                if (gameTrophyParameters == null)
                {
                    break;
                }
                // The background sprite depends on the league and the rank, and the buckle sprite
                // depends on the trophy id.
                _trophyBackground.Show("trophy_base_0", "trophy_base_0",
                    SpriteNameUtil.GetTrophyBaseSpriteName(gameTrophyParameters.leagueId, gameTrophyParameters.rank))
                .ContinueWith(_ =>
                    {
                        _trophyBackground.MakePixelPerfect();
                    });
                _trophyBuckle.Show("trophy_belt_0", "trophy_belt_0",
                    SpriteNameUtil.GetTrophyBeltSpriteName(_playerTrophyData.trophyId))
                .ContinueWith(_ =>
                    {
                        _trophyBuckle.MakePixelPerfect();    
                    });
                break;
            }
        }
    }
    
    //チームトロフィーをセットする
    private void TeamTrophySet()
    {
        if (_teamTrophyData == null)
        {
            return;
        }
        _playerTrophyRoot.SetActive(false);
        _teamTrophyIcon.gameObject.SetActive(true);
        switch (_teamTrophyData.parameterType)
        {
            case TrophyData.ParameterType.Game:
                // The team sprite name is chosen by trophy id only; parameter types other than
                // Game leave the icon shown unchanged.
                _teamTrophyIcon.Show("trophy_team_0", "trophy_team_0",
                    SpriteNameUtil.GetTrophyTeamSpriteName(_teamTrophyData.trophyId))
                .ContinueWith(_ =>
                {
                    _teamTrophyIcon.MakePixelPerfect();
                });
                break;
        }
    }
}
