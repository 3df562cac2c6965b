/*
 * Lets the player set lock, skill player type, weather and skill name filters on a shared setting,
 * shown as an added scene. Each tap writes the chosen value into the setting and refreshes its
 * button row, in which the selected option's button is disabled. Changing the player type or
 * weather resets the skill name filter; changing the lock filter keeps it. Picking a skill name
 * closes this window and shows a pull-down or a notice. A new window with the same setting then
 * opens, so the static pull-down flag outlives each window.
 */
using UnityEngine;
using Beltelio;
using static Obtero.Const;
using Obtero.Logic;
using System.Linq;
using Obtero.Models.Data;
using System.Collections.Generic;

public class GameItemListSettingFilterWindow : GameItemListSettingWindowBase
{
	/// <summary>
	/// Static because the window that sets it is closed before the pull-down shows. It stays true
	/// from the pull-down tap until a new window opens, and InitAsync resets it.
	/// </summary>
	public static bool isOpenSkillNamePullDown { get; set; }

	public static void Open(GameItemListSettingWindowBase.Param param)
	{
		Singleton<SceneManager>.Instance.AddScene<GameItemListSettingFilterWindow>(null, param);
	}

	[SerializeField]
	ToggleSelectButton _lockNoneButton;

	[SerializeField]
	ToggleSelectButton _lockLockButton;

	[SerializeField]
	ToggleSelectButton _lockUnlockButton;
	
	[SerializeField]
	ToggleSelectButton _skillPlayerNoneButton;

	[SerializeField]
	ToggleSelectButton _skillPlayerPitcherButton;

	[SerializeField]
	ToggleSelectButton _skillPlayerBatterButton;

	[SerializeField]
	ToggleSelectButton _skillPlayerFieldingButton;

	[SerializeField]
	ToggleSelectButton _skillPlayerBenchButton;
	
	[SerializeField]
	ToggleSelectButton _weatherAllButton;

	[SerializeField]
	ToggleSelectButton _weatherSunnyButton;

	[SerializeField]
	ToggleSelectButton _weatherRainyButton;
	
	[SerializeField]
	ToggleSelectButton _weatherCloudyButton;

	[SerializeField]
	ToggleSelectButton _weatherNoneButton;

	[SerializeField]
	GameObject _weatherRoot;

	[SerializeField]
	Transform _skillTypeRoot;
	
	[SerializeField]
	Transform _skillNameRoot;

	[SerializeField]
	Transform _lockRoot;

	[SerializeField]
	UISprite _windowSprite;

	[SerializeField]
	UISprite _backgroundSprite;

	[SerializeField]
	ShirinkWidthLabel _skillSelect;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the lock, position and weather buttons, and the skill name pull-down
		ToggleSelectButton[] buttons = { _lockNoneButton, _lockLockButton, _lockUnlockButton, _skillPlayerNoneButton, _skillPlayerPitcherButton, _skillPlayerBatterButton, _skillPlayerFieldingButton, _skillPlayerBenchButton,
			_weatherAllButton, _weatherSunnyButton, _weatherRainyButton, _weatherCloudyButton, _weatherNoneButton };
		// The buttons and the handler names line up by position, 13 of each, so a new button needs
		// its name at the same index.
		WireTaps( System.Array.ConvertAll( buttons, b => b.button.gameObject ), new string[] { "OnTapLockNone", "OnTapLockLock", "OnTapLockUnlock", "OnTapPositionNone", "OnTapPositionPitcher", "OnTapPositionBatter",
			"OnTapPositionFielding", "OnTapPositionBench", "OnTapWeatherAll", "OnTapWeatherSunny", "OnTapWeatherRainy", "OnTapWeatherCloudy", "OnTapWeatherNone" } );
		WireTaps( "OnTapPullDown" );
	}

	public override void InitAsync( System.Action onComplete )
	{
		// Kept before the resets below. An empty name is replaced by the none text; any other name
		// is shown again in the label after the rows are refreshed.
		string currentSkillName = _currentSetting.filterSkillName;

		if(string.IsNullOrEmpty(currentSkillName)) {
			// 初期化時はスキル名をリセット(意味不明な挙動が多いため)
			ResetSkillNameFilter();
		}

		// 天候効果の有無で画面を切り替える
		if ( ApplicationLogic.IsEnableGameFunction( ApplicationLogic.GameFunction.Enable_Revive_Weather ) )
		{
			// Start-up refreshes pass false, so none of them resets the kept skill name.
			UpdateWeatherAttributeButtons( false );
		}
		else
		{
			// With the weather function off, the weather row is removed instead and its buttons
			// are not refreshed.
			SettingLayoutExceptWeather();
		}

		// スキル選手タイプと他のボタンを更新
		UpdatePositionButtons( false );
		UpdateLockButtons( false );

		if(!string.IsNullOrEmpty(currentSkillName)) {
			_currentSetting.filterSkillName = currentSkillName;
			_skillSelect.text = _currentSetting.filterSkillName;
		}

		isOpenSkillNamePullDown = false;

		base.InitAsync( onComplete );
	}

	protected override void SetColor( SpriteNameUtil.ColorType colorType )
	{
		_lockNoneButton.SetColor( colorType );
		_lockLockButton.SetColor( colorType );
		_lockUnlockButton.SetColor( colorType );

		_skillPlayerNoneButton.SetColor( colorType );
		_skillPlayerPitcherButton.SetColor( colorType );
		_skillPlayerBatterButton.SetColor( colorType );
		_skillPlayerFieldingButton.SetColor( colorType );
		_skillPlayerBenchButton.SetColor( colorType );

		_weatherAllButton.SetColor( colorType );
		_weatherSunnyButton.SetColor( colorType );
		_weatherRainyButton.SetColor( colorType );
		_weatherCloudyButton.SetColor( colorType );
		_weatherNoneButton.SetColor( colorType );

		base.SetColor( colorType );
	}

	public void OnTapLockNone()
	{
		_currentSetting.lockFilter = GameItemListSettingInfo.LockFilter.None;
		UpdateLockButtons();
	}

	public void OnTapLockLock()
	{
		_currentSetting.lockFilter = GameItemListSettingInfo.LockFilter.Lock;
		UpdateLockButtons();
	}

	public void OnTapLockUnlock()
	{
		_currentSetting.lockFilter = GameItemListSettingInfo.LockFilter.Unlock;
		UpdateLockButtons();
	}

	public void UpdateLockButtons(bool updateSkillNameFilter = false)
	{
		// A row button is enabled only while its option is not the current one, so the selected
		// option shows as the disabled button.
		_lockNoneButton.isEnabled = ( _currentSetting.lockFilter != GameItemListSettingInfo.LockFilter.None );
		_lockLockButton.isEnabled = ( _currentSetting.lockFilter != GameItemListSettingInfo.LockFilter.Lock );
		_lockUnlockButton.isEnabled = ( _currentSetting.lockFilter != GameItemListSettingInfo.LockFilter.Unlock );
		
		// Lock changes default to false, so the chosen skill name survives them.
		if(updateSkillNameFilter) {
			ResetSkillNameFilter();
		}
	}

	public void OnTapPositionNone()
	{
		_currentSetting.skillPlayerMatchingType = SkillPlayerType.None;
		UpdatePositionButtons();
	}

	public void OnTapPositionPitcher()
	{
		_currentSetting.skillPlayerMatchingType = SkillPlayerType.Pitcher;
		UpdatePositionButtons();
	}

	public void OnTapPositionBatter()
	{
		_currentSetting.skillPlayerMatchingType = SkillPlayerType.Batter;
		UpdatePositionButtons();
	}

	public void OnTapPositionFielding()
	{
		_currentSetting.skillPlayerMatchingType = SkillPlayerType.Fielding;
		UpdatePositionButtons();
	}

	public void OnTapPositionBench()
	{
		_currentSetting.skillPlayerMatchingType = SkillPlayerType.Bench;
		UpdatePositionButtons();
	}

	public void UpdatePositionButtons(bool updateSkillNameFilter = true)
	{
		_skillPlayerNoneButton.isEnabled = ( _currentSetting.skillPlayerMatchingType != SkillPlayerType.None );
		_skillPlayerPitcherButton.isEnabled = ( _currentSetting.skillPlayerMatchingType != SkillPlayerType.Pitcher );
		_skillPlayerBatterButton.isEnabled = ( _currentSetting.skillPlayerMatchingType != SkillPlayerType.Batter );
		_skillPlayerFieldingButton.isEnabled = ( _currentSetting.skillPlayerMatchingType != SkillPlayerType.Fielding );
		_skillPlayerBenchButton.isEnabled = ( _currentSetting.skillPlayerMatchingType != SkillPlayerType.Bench );

		// Player type changes default to true. The skill name list depends on the player type
		// through IsMatchSkillPlayerType, so a name picked under another type is reset.
		if(updateSkillNameFilter) {
			ResetSkillNameFilter();
		}
	}

	public void OnTapWeatherAll()
	{
		_currentSetting.showAllWeatherAttribute = true;
		UpdateWeatherAttributeButtons();
	}

	public void OnTapWeatherSunny()
	{
		_currentSetting.showAllWeatherAttribute = false;
		_currentSetting.filterWeatherAttribute = WeatherAttribute.Sunny;
		UpdateWeatherAttributeButtons();
	}

	public void OnTapWeatherRainy()
	{
		_currentSetting.showAllWeatherAttribute = false;
		_currentSetting.filterWeatherAttribute = WeatherAttribute.Rainy;
		UpdateWeatherAttributeButtons();
	}

	public void OnTapWeatherCloudy()
	{
		_currentSetting.showAllWeatherAttribute = false;
		_currentSetting.filterWeatherAttribute = WeatherAttribute.Cloudy;
		UpdateWeatherAttributeButtons();
	}

	public void OnTapWeatherNone()
	{
		_currentSetting.showAllWeatherAttribute = false;
		_currentSetting.filterWeatherAttribute = WeatherAttribute.None;
		UpdateWeatherAttributeButtons();
	}

	private void UpdateWeatherAttributeButtons( bool updateSkillNameFilter = true )
	{
		// Example: with Rainy selected and all not shown, Rainy's button is disabled and All,
		// Sunny, Cloudy and None are enabled. With all shown, -1 replaces the stored attribute in
		// the comparisons and All's button is disabled.
		int selectWeatherAttributeType = (int)_currentSetting.filterWeatherAttribute;
		if( _currentSetting.showAllWeatherAttribute )
		{
			// 全表示
			selectWeatherAttributeType = -1;
		}

		_weatherAllButton.isEnabled = !_currentSetting.showAllWeatherAttribute;
		_weatherSunnyButton.isEnabled = ( selectWeatherAttributeType != (int)WeatherAttribute.Sunny );
		_weatherRainyButton.isEnabled = ( selectWeatherAttributeType != (int)WeatherAttribute.Rainy );
		_weatherCloudyButton.isEnabled = ( selectWeatherAttributeType != (int)WeatherAttribute.Cloudy );
		_weatherNoneButton.isEnabled = ( selectWeatherAttributeType != (int)WeatherAttribute.None );
	
		if(updateSkillNameFilter) {
			ResetSkillNameFilter();
		}
	}

	private void SettingLayoutExceptWeather()
	{
		 // 天候選択欄を削除し、他の位置調整
		_weatherRoot.gameObject.SetActive( false );
		// Fixed positions and sizes for the layout without the weather row; only the y values
		// change, and each x position is kept.
		_lockRoot.localPosition = new Vector3( _lockRoot.localPosition.x, 33, 0 );
		_skillNameRoot.localPosition = new Vector3( _skillNameRoot.localPosition.x, -190, 0 );
		_skillTypeRoot.localPosition = new Vector3( _skillTypeRoot.localPosition.x, 197, 0 );
		_windowSprite.height = 750;
		_backgroundSprite.height = 495;
	}

	public void OnTapPullDown()
	{
		isOpenSkillNamePullDown = true;
		// The current name is set aside and cleared, so the candidate list is built with no skill
		// name set. The close callbacks write the kept or picked name back.
		string oldSkillNameFilter = _currentSetting.filterSkillName;
		_currentSetting.filterSkillName = string.Empty;
		List<string> pullDownList = GetSkillNameList();
		// This window closes here. Each branch below reopens a new one through Open with the same
		// item list, setting, callbacks and color.
		OnTapClose();

		// More than one entry means at least one skill name besides the none entry; a null item
		// list gives zero entries and leads to the notice.
		if( pullDownList.Count > 1 )
		{
			PullDownListWindow.Open(pullDownList, delegate(int index)
			{
				if( 0 <= index && index < pullDownList.Count )
				{
					// プルダウンで何かを選択した
					string selectColorText = Localization.instance.Get("skill_name_filter_color_change_prefix");
					string endSelectColorText = Localization.instance.Get("skill_name_filter_color_change_suffix");

					// プルダウンで表示しているテキストから文字列装飾用の文字を取る
					string result = pullDownList[index].Replace(selectColorText, string.Empty).Replace(endSelectColorText, string.Empty);
					// Stripping the prefix and suffix from the none entry leaves the same none
					// text that ResetSkillNameFilter writes. A pick only updates the local, which
					// the close callback applies; closing without a pick restores the old name.
					oldSkillNameFilter = result;
				}
			},
			delegate
			{
				_currentSetting.filterSkillName = oldSkillNameFilter;
				_skillSelect.text = oldSkillNameFilter;

				isOpenSkillNamePullDown = false;
				Open(new GameItemListSettingWindowBase.Param(_gameItemlist, _currentSetting, _onChangeSetting, _colorType, _onClose, false));
			});
		}
		else
		{
			// 一個(選択無し)しかない時はお知らせのみ
			_currentSetting.filterSkillName = oldSkillNameFilter;
			Singleton<SystemMessageManager>.Instance.OpenDialog( Localization.instance.Get( "skill_name_filter_title" ), Localization.instance.Get( "skill_name_filter_no_item" ),
				SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
				SystemMessageManager.DialogButtonType.None, null, SeId.Button,
				delegate 
				{
					isOpenSkillNamePullDown = false;
					Open(new GameItemListSettingWindowBase.Param(_gameItemlist, _currentSetting, _onChangeSetting, _colorType, _onClose, false));
				} );
		}
	}

	/// <summary>
	/// Writes the localized none text, not an empty string, so InitAsync later sees a non-empty
	/// name and keeps it.
	/// </summary>
	private void ResetSkillNameFilter() {
		GameItemListSettingInfo info = _currentSetting;
		string none = Localization.instance.Get("select_none");
		_skillSelect.text = none;
		info.filterSkillName = none;
	}

	List<string> GetSkillNameList()
	{
		// 重複消し
		HashSet<string> skillNameSet = new HashSet<string>();
		if( _gameItemlist == null )
		{
			return skillNameSet.ToList();
		}

		// The none entry carries the color prefix and suffix, which the pick callback in
		// OnTapPullDown strips again.
		skillNameSet.Add( Localization.instance.Get("skill_name_filter_color_change_prefix") + Localization.instance.Get("select_none") + Localization.instance.Get("skill_name_filter_color_change_suffix") );

		// Candidates come from the items the current setting keeps, with the skill name already
		// cleared by OnTapPullDown. Each active or normal skill whose data matches the player type
		// adds its name once.
		List<UserGameItemLargeData> filteredItemList = _currentSetting.GetList( _gameItemlist );
		if( filteredItemList.Count > 0 )
		{
			foreach( UserGameItemLargeData item in filteredItemList )
			{
				// アクティブスキル
				if( item.activeSkillData != null && !skillNameSet.Contains( item.activeSkillData.name ) && _currentSetting.IsMatchSkillPlayerType( item.activeSkillData ) )
				{
					skillNameSet.Add( item.activeSkillData.name );
				}

				// 通常スキル
				if( item.normalSkillData != null && !skillNameSet.Contains( item.normalSkillData.name ) && _currentSetting.IsMatchSkillPlayerType( item.normalSkillData ) )
				{
					skillNameSet.Add( item.normalSkillData.name );
				}
			}
        }
        return skillNameSet.ToList();
	}
}
