/*
 * Shows the current Koshien block of the shared game state, with a weather-matched stadium
 * background and a season title. InitAsync reads season, league and section from the shared state
 * and fetches the tournament. It decides whether the season's opening animation plays, then starts
 * a coroutine that loads the title prefab and, if needed, the opening logo. Scene loading
 * completes only after those loads finish. StartScene plays the opening once per season before
 * drawing. UpdateView writes the chosen section back into the shared state, and the footer button
 * opens a dialog that picks another block.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Common;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Logic;

public class KoshienBlockScene : TransitionSceneRoot
{
	[SerializeField]
	private Transform _titleRoot;
	[SerializeField]
	private KoshienBlockNameView _nameView;
	[SerializeField]
	private KoshienProgressView _progressView;
	[SerializeField]
	private UIAtlas _koshienAtlas;
	[SerializeField]
	private KoshienTournamentViewController _tournamentController;
	[SerializeField]
	private UIPanel _openingPanel;
	[SerializeField]
	private AnimationPrefab _openingAnimation;
	
	[SerializeField]
	private AssetBundleSprite _standSprite;
	
	/// <summary>
	/// The atlas name takes the weather name as is, while the sprite name lowercases it. A weather
	/// named Abc gives GameTopKoshienBgAbcCompressedAtlas and 101-BG4_abc.
	/// </summary>
	private const string standSpriteNameBase = "101-BG4_{0}";
	private const string standAtlasBase = "GameTopKoshienBg{0}CompressedAtlas";
	private const string standABName = "background_game_top";
	
	/// <summary>
	/// These start as copies of the shared state. UpdateView keeps _currentSection and the state's
	/// section equal.
	/// </summary>
	private int _currentSeason;
	private int _currentLeague;
	private int _currentSection;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file gave the opening its animation prefab.
		_openingAnimation.SetAnimationPrefab(Resources.Load<KoshienOpeningAnimation>("KoshienOpeningAnimation"));
	}

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack ()
	{
		Singleton<SceneManager>.Instance.BackScene ();
	}

	protected override FooterParam GetFooterParam ()
	{
		return new FooterParam (
			CommonScene.FooterType.OneButton, 
			false,
			new object[] {
				new Button.ButtonParams(
					"btn_brown_other_block",
					this.OnClickShowOtherBlock,
					SeId.Button,
					labelAtlas: this._koshienAtlas,
					buttonSpriteName: "blank"
				),
			});
	}

	public override void InitAsync (System.Action onComplete)
	{
		var state = GameService.New().GetState();
		KoshienData koshienData = state.koshienData;
		_currentSeason = koshienData.seasonId;
		_currentLeague = koshienData.leagueId;
		_currentSection = koshienData.section;
		
		//スタジアムの差し替え
		var weather = MyUserData.Instance.todayWeather;
		string atlasName = string.Format(standAtlasBase, weather.ToString());
		string spriteName = string.Format(standSpriteNameBase, weather.ToString().ToLower());
		_standSprite.UpdateSpriteName(standABName, atlasName, spriteName);
		
		
		KoshienService service = KoshienService.New();
		service.KoshienTournament(_currentSeason, _currentLeague, content => {
			bool useOpening = false;
			state.koshienData.SetContent(content);
			// The opening plays only while Koshien is open and this season's opening has not yet
			// been recorded as shown. The panel's active flag carries that choice to StartScene.
			if(MasterDataManager.currentSeason.isKoshienOpen 
			   && GameState.LastShownKoshienOpening() != MasterDataManager.currentSeason.id)
			{
				useOpening = true;
				_openingPanel.gameObject.SetActive(true);
			}
			else
			{
				_openingPanel.gameObject.SetActive(false);
			}
			
			// onComplete is handed to the coroutine, so base.InitAsync waits for the assets. On a
			// request error it runs at once and no title is loaded.
			StartCoroutine(CoLoadAssetBundle(content.season, useOpening, onComplete));
		}, meta => {
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
			base.InitAsync(onComplete);
		});
	}
	
	private IEnumerator CoLoadAssetBundle(SeasonLargeData season, bool useOpening, System.Action onComplete)
	{
		// loadCount is raised before each load starts and lowered in that load's callback. The
		// loop below waits until every started load has reported back.
		int loadCount = 0;
		loadCount++;
		BeginLoad<GameObject>(
			string.Format("season_design_koshien_{0}", season.GetKoshienDesignNumber()),
			"KoshienTournamentTitle").ContinueWith(operation =>
		{
			// The count is lowered before the destroyed or null check, so a title load that ends
			// early still releases the wait.
			loadCount--;
			if(isDestroiedObject || operation.Result == null)
				return;
			
			var instance = Beltelio.Util.ObjectUtil.CloneGameObject(operation.Result, _titleRoot);//中身はAtomで表示されている
			var title = instance.gameObject;
			
			//Config管理できるなら置き換えのみで出来る
			if(ApplicationLogic.IsEnableGameFunction (ApplicationLogic.GameFunction.Enable_Tournament_Title_Using_Season)){
				// Under this flag, the title's number image shows the season number with its
				// format cleared. Otherwise the title's replace functions are set up instead.
				var number = title.GetComponentInChildren<NumberImage >();
				if(number != null){
					number.format = string.Empty;
					number.SetNumber(season.GetSeasonNumber());
				}
			}
			else {
				UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(title);
			}
			
			ComponentSetupper.FindAndAddComponentInChildren(title);
		});
		
		if(useOpening) {
			loadCount++;
			KoshienOpeningAnimation anime = (KoshienOpeningAnimation)_openingAnimation.animation;

			anime.LoadLogo(season.GetKoshienDesignNumber(), ()=>{
				loadCount--;
			});
		}
		
		while(0 < loadCount) {
			yield return new WaitForEndOfFrame();
		}
		
		base.InitAsync(onComplete);
	}
	
	public override void StartScene ()
	{
		base.StartScene ();
		
		// The panel is active only if InitAsync chose to play the opening.
		if(_openingPanel.gameObject.activeSelf) {
			_openingAnimation.animation.Play(()=>{
				_openingPanel.gameObject.SetActive(false);
				// The season is recorded only after the animation ends, and the view is drawn
				// after the panel hides.
				GameState.ShownKoshienOpening(MasterDataManager.currentSeason.id);
				UpdateView(_currentSection);
			});
		}
		else {
			UpdateView(_currentSection);
		}
	}

	public void UpdateView(int section, bool force = true)
	{
		if(!force && _currentSection == section) {
			return;
		}

		// The shared state is changed directly, so the section chosen here is what the state holds
		// afterwards.
		GameState state = KoshienService.New().GetState();
		KoshienData koshienData = state.koshienData;
		
		//koshienData.sectionを書き換えることで次に続くリクエストを指定ブロックをとってこれるようにする
		koshienData.section = _currentSection = section;
		
		_nameView.SetUp(section);

		int count;
		// A later block's star count is capped at blockTournamentTopWinCount. For example, with a
		// cap of 3 and a block maximum of 5, the count is 3. Section 0 uses the overall maximum
		// only when it exceeds the cap: a maximum of 5 gives 5, while 2 gives 0 and so -1 is
		// passed below.
		if (section > 0) {
			count = Mathf.Min (koshienData.GetSectionMaxWinCount (section), KoshienData.blockTournamentTopWinCount);
		} else {
			if(KoshienData.blockTournamentTopWinCount < koshienData.GetSectionMaxWinCount()) {
				count = koshienData.GetSectionMaxWinCount();
			}
			else {
				count = 0;
			}
		}
		
		_progressView.SetUp(
			koshienData.GetEntryTeamCount(),
			count - 1, //星がともるのは到達時ではなくともるのだから1を減らす
			koshienData.IsInProgress(),
			section == 0);
		
		_tournamentController.SetUp(koshienData, OnTapBlockItem);
	}

	private void OnTapBlockItem(TournamentItem.TournamentItemParam param)
	{
		var p = param as BlockTournamentItem.Param;
		if(p != null) {
			ShowOtherBlock(p.section);
		}
	}

	private void OnClickShowOtherBlock()
	{
		Singleton<ShieldManager>.Instance.DisplayClearShield ();
		
		Singleton<SceneManager>.Instance.AddScene<KoshienBlockDialogWindow> (
			onComplete: () => {
				Singleton<ShieldManager>.Instance.HideClearShield ();
			},
			sceneParam: new KoshienBlockDialogWindow.Param (
				_currentSection,
				(int section) => {
					// A negative section from the dialog leaves the view unchanged.
					if(section >= 0) {
						ShowOtherBlock(section);
					}
				}
			)
		);
	}

	private void ShowOtherBlock(int section)
	{
		// force false skips the redraw when the section is already shown.
		UpdateView(section, false);
	}
}
