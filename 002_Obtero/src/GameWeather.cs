/*
 * Shows a game's weather as a date label, an icon and a title sprite, with both sprite names built
 * from the lowercased weather attribute name. Setup hides the whole object when there is no game
 * data or the attribute is None. Each of the three widgets is optional and is skipped when it is
 * not assigned.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Logic;
using static Obtero.Const;

public class GameWeather : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private AssetBundleSprite _icon;

    [SerializeField]
    private AssetBundleSprite _title;

    [SerializeField]
    private UILabel _date;

    private string _iconSpriteNameFormat = "icon_{0}";
    private string _titleSpriteNameFormat = "title_{0}";
    private string _dateLabelFormat = "{0}的天氣";

    //====================================================
    // 公開メソッド
    //====================================================
    /// <summary>
    /// 初期設定
    /// </summary>
    public void Setup(GameData data)
    {
        if (data == null || data.weatherAttribute == WeatherAttribute.None)
        {
            this.gameObject.SetActive(false);
            return;
        }
        
        // 天気　（日にち）
        if(_date != null)
        {
            // The game's start time, formatted with the "M/d" pattern, fills the {0} slot of
            // _dateLabelFormat.
            _date.text = string.Format(_dateLabelFormat, data.startInningAt.ToString("M/d"));
        }
        // 天気アイコン
        if(_icon != null)
        {
            _icon.UpdateSpriteName(string.Format(_iconSpriteNameFormat, data.weatherAttribute.ToString().ToLower()));
        }
        // 天気タイトル
        if(_title != null)
        {
            _title.UpdateSpriteName(string.Format(_titleSpriteNameFormat, data.weatherAttribute.ToString().ToLower()));
        }
    }
}
