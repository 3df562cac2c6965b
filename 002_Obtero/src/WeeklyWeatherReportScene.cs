/*
 * Scene showing a seven-day forecast with a reporter character. InitAsync fetches the weather
 * report list and finishes base initialisation whether the request succeeds or fails. StartScene
 * then labels the date range and builds seven WeeklyWeatherItem cells starting today. It also sets
 * up the CharacterSerifScene that loads with this scene: the reporter NPC for today's weather, the
 * current season's game-top background, and a localized line naming the reporter and the weather.
 * Buttons lead to the schedule, monthly report, equipment and help scenes. Format empties the
 * list.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using UnityEngine;

public class WeeklyWeatherReportScene : SceneRoot
{
	private List<WeeklyWeatherItem.Param> _paramList = new List<WeeklyWeatherItem.Param>();

	[SerializeField]
	private UILabel _reportDates;
	[SerializeField]
	private ListContainer _listContainer;
	[SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;
	[SerializeField]
	private BarWithTitle.Param _barWithTitleParam;
	private CharacterSerifScene _characterSerif;

	public override void Awake()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		// The scene file wired these: the list's item prefab and each button's tap to its handler (the button named after it).
		_listContainer.SetListItemPrefab(Resources.Load<WeeklyWeatherItem>("WeeklyWeatherItem"));
		// The handler names are passed as strings, so renaming any of the private handler methods
		// below also means changing it here.
		WireTaps("OnMonthlyReportButtonClick", "OnScheduleButtonClick", "OnChangeGameItemButtonClick", "OnFeaturedPlayerButtonClick", "OnHelpButtonClick");
		base.Awake();
	}

	public override void InitAsync(Action onComplete)
	{
		WeatherReportServiceGenerated.New().List(()=>{
			base.InitAsync(onComplete);
		},(meta)=>{
			base.InitAsync(onComplete);
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}

	public override void StartScene(){
		// For example, with today on 5/10, the label reads "5/10～5/16".
		_reportDates.text = GetDateFormatString(DateTimeUtil.Now, DateTimeUtil.Now.AddDays(6));

		for(var i=0;i<7;i++){
			// Each date keeps the current time of day; WeeklyWeatherItem's season checks compare
			// by .Date only.
			_paramList.Add(new WeeklyWeatherItem.Param(DateTimeUtil.Now.AddDays(i)));
		}
		_listContainer.Set<WeeklyWeatherItem,WeeklyWeatherItem.Param>(_paramList);
		_listContainer.Reposition();

		// キャラクター
		_characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();

		// When today's weather has no entry, TryGetValue sets characterId to 0, which triggers the
		// fallback to the current cutie below.
		Obtero.Const.weatherReporterNpcIDs.TryGetValue(MyUserData.Instance.todayWeather, out _characterSerifParam.characterId);
		if(_characterSerifParam.characterId == 0)
		{
			_characterSerifParam.characterId = MyUserData.Instance.GetCurrentCutieData().id;
		}
		GameState gameState = GameServiceGenerated.New().GetState();
		// This may be null; the line choice below treats a missing game like a practice game.
		var gameData = gameState.GetInSessionGameCheckTime();
		gameState.SetGameTopBackgroundAssetBundle(MasterDataManager.currentSeason,gameData,
			out _characterSerifParam.backgroundAssetBundleName,
			out _characterSerifParam.backgroundAtlasName,
			out _characterSerifParam.backgroundSpriteName,
			out _characterSerifParam.backgroundOptionAssetBundleName,
			out _characterSerifParam.backgroundOptionObjectName);
		// Setup runs before base.StartScene, and Appear runs after it.
		_characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
		base.StartScene();

		// The practice line is used when there is no in-session game or the game is a practice
		// game. Otherwise the regular reporter line is used.
		var localizeKey = gameData == null || gameData.isPractice ? "weather_reporter_serif_practice" : "weather_reporter_serif";
		// The line is filled with the reporter NPC's name and the localized weather text looked up
		// under "weather_reporter_" plus the lowercased weather name.
		_characterSerif.Appear(
			string.Format(Localization.instance.Get(localizeKey), MasterDataManager.npcs[_characterSerifParam.characterId].name, Localization.instance.Get(string.Format("weather_reporter_{0}", MyUserData.Instance.todayWeather.ToString().ToLower()))),
			null);
	}

	public override void Format()
	{
		_listContainer.Clear();
		_paramList.Clear();
		base.Format();
	}

	//====================================================
	// 非公開メソッド
	//====================================================
	private void OnScheduleButtonClick()
	{
		Singleton<SceneManager>.Instance.ChangeScene<GameScheduleScene>(null, true);
	}

	private void OnMonthlyReportButtonClick()
	{
		Singleton<SceneManager>.Instance.ChangeScene<MonthlyWeatherReportScene>(null, true);
	}
	
	private void OnChangeGameItemButtonClick()
	{
		Singleton<SceneManager>.Instance.ChangeScene<EquipScene>(null, true);
	}
	
	private void OnFeaturedPlayerButtonClick()
	{
		// This button shows only an error dialog with a close button and leaves the scene open.
		DialogWindow.Open(Localization.instance.Get("composition_error_title"), Localization.instance.Get("composition_error_message"), new Button.ButtonParams("btn_txt_close"));
	}
		
	private void OnHelpButtonClick(){
		// The help scene opens at the AboutWeather anchor.
		Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutWeather, true);
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}
	
	public override void OnGlobalNaviBack()
	{
		Singleton<SceneManager>.Instance.BackScene();
	}

	protected override FooterParam GetFooterParam()
	{
		return new FooterParam(CommonScene.FooterType.Empty, false);
	}
	
	/// <summary>
	/// Returns "start～end" only when start is earlier than end and the two "M/d" texts differ;
	/// otherwise it returns the start text alone. For example, two times on the same day give just
	/// "5/10".
	/// </summary>
	private string GetDateFormatString(DateTime start, DateTime end)
	{
		var startText = start.ToString("M/d");
		if (start < end)
		{
			var endText = end.ToString("M/d");
			if (startText != endText)
			{
				return startText + "～" + endText;
			}
		}
		return startText;
	}
}
