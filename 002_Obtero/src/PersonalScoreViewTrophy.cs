/*
 * Shows one trophy with its name, frame, icon, date, and the player's trophy count. It shows a
 * no-data block instead when there is no trophy.
 */
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>プレイヤーの個人ページのタイトル</summary>
public class PersonalScoreViewTrophy : BaseScript {
    [SerializeField] private UILabel _trophyName = null;
    [SerializeField] private UILabel _trophyGetDate = null;
    [SerializeField] private UISprite _trophyFrame = null;
    [SerializeField] private TrophyIcon _trophyIcon = null;
    [SerializeField] private UILabel _trophyCount = null;

    [SerializeField] private GameObject _trophyDataRoot = null;
    [SerializeField] private GameObject _noTrophyDataRoot = null;

    public void SetTrophyData(PlayerTrophyLargeData trophyData, int trophyCount) {

        // With no trophy the count shows "0", whatever trophyCount was passed.
        if (null == trophyData) {
            _trophyDataRoot.SetActive(false);
            _noTrophyDataRoot.SetActive(true);
            _trophyCount.text = "0";
            return;
        }

        _trophyDataRoot.SetActive(true);
        _noTrophyDataRoot.SetActive(false);
        // The date is inserted as yyyy/MM/dd into the localized template.
        _trophyGetDate.text = string.Format(Localization.instance.Get("trophy_dialog_date"), trophyData.createdAt.ToString("yyyy/MM/dd"));
        _trophyIcon.playerTrophyData = trophyData;

        var paraterType = trophyData.parameterType;
        // Only the Game parameter type sets the frame and the name. For any other type these keep
        // whatever they last showed.
        switch (paraterType) {
            case TrophyData.ParameterType.Game:
                GamePlayerTrophyParametersData game = trophyData.GetTypedParameter<GamePlayerTrophyParametersData>();
                _trophyFrame.spriteName = SpriteNameUtil.GetTrophyFrame(game.rank);
                // The trophy name is itself a format string, and the game rank is inserted into
                // it.
                _trophyName.text = string.Format(trophyData.name, game.rank);
                break;
            default:
                break;
        }

        _trophyCount.text = trophyCount.ToString();
    }
}
