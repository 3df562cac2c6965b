/*
 * Fills a season stats panel of eight cells for either a pitcher or a batter, where each cell is
 * an icon, a text title and a number image. Awake builds the eight cells under this object at run
 * time. SetPitchingScore or SetBattingScore then swaps the header sprite and writes all eight
 * cells in a fixed order. Both setters accept null data and show zero for counts and a dash for
 * rates, so the panel can be drawn before any stats exist.
 */
using UnityEngine;
using System;
using Obtero.Models.Data;

public class PlayerSeasonScoreTable : MonoBehaviour {
    
    /* UI members */
    [SerializeField] private UISprite _scoreTitle;
    [SerializeField] private ScoreItem[] _scoreItems;


    /// <summary>
    /// Serializable, so the Unity inspector can show and store the array; each cell keeps the three
    /// widgets it writes to.
    /// </summary>
    [Serializable]
    public class ScoreItem
    {
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _title;
        [SerializeField] private NumberImage _value;

        public ScoreItem() { }

        /// <summary>The scene file held the cell's icon, title and value under it.</summary>
        public ScoreItem(GameObject cell)
        {
            // The icon and title are bare NGUI widgets, while the value is instantiated from the
            // NumberImage prefab loaded from Resources, and only its NumberImage component is
            // kept.
            _icon = NGUITools.AddChild<UISprite>(cell);
            _title = NGUITools.AddChild<UILabel>(cell);
            _value = NGUITools.AddChild(cell, Resources.Load<GameObject>("NumberImage")).GetComponent<NumberImage>();
        }

        /// <summary>
        /// String overload, used for rates; a null or empty value becomes "-", so null data passed
        /// in as string.Empty shows a dash rather than a blank.
        /// </summary>
        public void SetUp(string title, string iconName, string strValue)
        {
            if (string.IsNullOrEmpty(strValue)) {
                strValue = "-";
            }
            
            _icon.spriteName = iconName;
            _title.text = title;
            _value.SetNumberFormat(strValue);
        }

        /// <summary>
        /// Integer overload, used for counts; the value goes to SetNumber rather than the formatted
        /// path, so null data passed in as 0 shows as 0.
        /// </summary>
        public void SetUp(string title, string iconName, int value)
        {
            _icon.spriteName = iconName;
            _title.text = title;
            _value.SetNumber(value);
        }
    }
    

    void Awake()
    {
        // The scene file held the eight score cells.
        _scoreItems = new ScoreItem[8];
        // Cells are added in index order, and the setters below fill indices 0 to 7 in that same
        // order.
        for (int i = 0; i < _scoreItems.Length; i++) {
            _scoreItems[i] = new ScoreItem(NGUITools.AddChild<UIWidget>(gameObject).gameObject);
        }
    }

    public void SetPitchingScore(SeasonPitchingScoreMinimumData pitchingScore)
    {
        // MakePixelPerfect resizes the title to the native size of the sprite just assigned.
        _scoreTitle.spriteName = "txt_pitcher_record";
        _scoreTitle.MakePixelPerfect();
        
        // i advances once per call, so the eight SetUp calls fill exactly the eight cells; a ninth
        // call would throw IndexOutOfRangeException.
        var i = 0;
        var item = _scoreItems[i++];
        item.SetUp("參賽數", "record_icon_game", pitchingScore != null ? pitchingScore.game : 0);
        
        item = _scoreItems[i++];
        item.SetUp("勝　利", "record_icon_win", pitchingScore != null ? pitchingScore.win : 0);
        
        item = _scoreItems[i++];
        item.SetUp("戰　敗", "record_icon_lose", pitchingScore != null ? pitchingScore.lose : 0);
        
        item = _scoreItems[i++];
        item.SetUp("投球回", "record_icon_innings", pitchingScore != null ? pitchingScore.inning : 0);
        
        item = _scoreItems[i++];
        // The earned run average is passed as a string, so the string overload runs; with null
        // data, string.Empty becomes "-".
        item.SetUp("防禦率", "record_icon_earned_run_average", pitchingScore != null ? pitchingScore.earnedRunAverage : string.Empty);
        
        item = _scoreItems[i++];
        item.SetUp("失　分", "record_icon_earnes_runs", pitchingScore != null ? pitchingScore.earnedRun : 0);
        
        item = _scoreItems[i++];
        item.SetUp("三振數", "record_icon_get_strikeout", pitchingScore != null ? pitchingScore.strikeout : 0);
        
        item = _scoreItems[i++];
        item.SetUp("四壞保送", "record_icon_walk", pitchingScore != null ? pitchingScore.walk : 0);
    }
    
    public void SetBattingScore(SeasonBattingScoreMinimumData battingScore)
    {
        _scoreTitle.spriteName = "txt_batter_record";
        _scoreTitle.MakePixelPerfect();
        
        var i = 0;
        var item = _scoreItems[i++];
        item.SetUp("打擊數", "record_icon_at_bats", battingScore != null ? battingScore.appearance : 0);
        
        item = _scoreItems[i++];
        // The batting average is also a string and goes through the dash substitution like the
        // earned run average.
        item.SetUp("打擊率", "record_icon_batting_average", battingScore != null ? battingScore.battingAverage : string.Empty);
            
        item = _scoreItems[i++];
        item.SetUp("全壘打", "record_icon_homerun", battingScore != null ? battingScore.homerun : 0);
        
        item = _scoreItems[i++];
        item.SetUp("打　點", "record_icon_ribby", battingScore != null ? battingScore.ribby : 0);
        
        item = _scoreItems[i++];
        item.SetUp("三　振", "record_icon_strikeout", battingScore != null ? battingScore.strikeout : 0);
        
        item = _scoreItems[i++];
        item.SetUp("安　打", "record_icon_hit_single", battingScore != null ? battingScore.hitTotal : 0);
        
        item = _scoreItems[i++];
        item.SetUp("二壘安打", "record_icon_hit_double", battingScore != null ? battingScore.hitDouble : 0);
        
        item = _scoreItems[i++];
        item.SetUp("三壘安打", "record_icon_hit_triple", battingScore != null ? battingScore.hitTriple : 0);
    }
}
