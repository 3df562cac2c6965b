/*
 * One row of the member score list, showing a player's face, name, weather icon, position cell and
 * four numbers. The row works in pitcher or batter mode, set by the typed SetUp overload before
 * the shared ListItemParam path redraws it. Pitcher rows show innings, hits, strikeouts and earned
 * runs, with the pitcher's number in the position cell. Batter rows show appearances, hits, ribby
 * and home runs, with the position short name.
 */
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Models.Data;
using UnityEngine;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class GameResultMemberListItem : ListItemBase
{
    [SerializeField]
    private UISprite _positionBg;

    [SerializeField]
    private UILabel _positionLabel;

    [SerializeField]
    private UISprite _face;

    [SerializeField]
    private UISprite _entryStatus;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UISprite _weatherIcon;

    [SerializeField]
    private NumberImage[] _score = new NumberImage[4];

    /// <summary>
    /// The mode flag and pitcher number persist between SetUp calls. The base SetUp(ListItemParam)
    /// path reuses whatever the last typed call left, starting from pitcher mode and number 1.
    /// </summary>
    private bool _isPitcherScore = true;

    private int _pitcherCount = 1;

    /// <summary>
    /// The name moves to this position, together with _nameLabelRePosY, on rows for players who
    /// entered later.
    /// </summary>
    private readonly float _nameLabelPosX = 117f;

    private readonly float _nameLabelRePosY = -18f;

    public override void Awake()
    {
        base.Awake();
        // as the prefab filled: the four score numbers
        for (int i = 0; i < _score.Length; i++) if (_score[i] == null) _score[i] = NGUITools.AddChild<NumberImage>(gameObject);
    }

    public void SetUp(GamePlayerData playerData, GameData gameData, bool isPitcherScore, int pitcherNo = 1, System.Action<object> onSelect = null)
    {
        // Both are stored before the base setup because UpdateDisplay, run from the override
        // below, reads them.
        _isPitcherScore = isPitcherScore;
        _pitcherCount = pitcherNo;
        SetUp(new ListItemParam(playerData, onSelect, null));
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        _name.text = string.Empty;
        _positionLabel.text = string.Empty;
        // Labels are cleared first, so an empty param leaves a blank row rather than stale text.
        if (listItemParam == null)
        {
            return;
        }
        GamePlayerData gamePlayerData = listItemParam.val as GamePlayerData;
        AssetInfo activityListIconAssetInfo = AssetInfo.GetActivityListIconAssetInfo();
        // The face loads asynchronously. Only on success is it resized and scaled to 80%, so a
        // failed load leaves the sprite as it was.
        _face.Show(activityListIconAssetInfo.AssetBundleName, activityListIconAssetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(gamePlayerData.avatarId)).OnCompleted(delegate (Operation operation)
        {
            if (operation.Success)
            {
                _face.MakePixelPerfect();
                _face.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
        });
        _name.text = gamePlayerData.name;
        Obtero.Const.WeatherAttribute playerWeatherAttribute = gamePlayerData.player.playerWeatherAttribute;
        Weather.SetWeatherIcon(_weatherIcon, playerWeatherAttribute, Weather.IconSize.Chara_34);
        if (_isPitcherScore)
        {
            _score[0].SetNumber(gamePlayerData.gamePitchingScore.inning);
            _score[1].SetNumber(gamePlayerData.gamePitchingScore.hitTotal);
            _score[2].SetNumber(gamePlayerData.gamePitchingScore.strikeout);
            _score[3].SetNumber(gamePlayerData.gamePitchingScore.earnedRun);
            _positionBg.color = ColorSelector.GetColorByName("bg_game_result_member_list_pitcher");
            _positionLabel.text = _pitcherCount.ToString();
            return;
        }
        _score[0].SetNumber(gamePlayerData.gameBattingScore.appearance);
        _score[1].SetNumber(gamePlayerData.gameBattingScore.hitTotal);
        _score[2].SetNumber(gamePlayerData.gameBattingScore.ribby);
        _score[3].SetNumber(gamePlayerData.gameBattingScore.homerun);
        _positionBg.color = ColorSelector.GetColorByName("bg_game_result_member_list_fielder");
        // participatedPosition, when present, overrides the registered defencePosition; its value
        // is cast to DefencePosition.
        if (gamePlayerData.participatedPosition.HasValue)
        {
            Obtero.Const.DefencePosition participatedPosition = (Obtero.Const.DefencePosition)gamePlayerData.participatedPosition.Value;
            _positionLabel.text = participatedPosition.GetPositionShortName();
        }
        else
        {
            _positionLabel.text = gamePlayerData.defencePosition.GetPositionShortName();
        }
        // A positive participatedPhase marks a player who entered later. The change icon appears,
        // the name shifts to (117, -18) and the position cell shows "-" instead of the short name.
        if (gamePlayerData.participatedPhase.HasValue && gamePlayerData.participatedPhase.Value > 0)
        {
            _entryStatus.gameObject.SetActive(value: true);
            _entryStatus.spriteName = "icn_change";
            _entryStatus.MakePixelPerfect();
            _name.gameObject.transform.localPosition = new Vector3(_nameLabelPosX, _nameLabelRePosY, 0f);
            _positionLabel.text = "-";
        }
    }
}
