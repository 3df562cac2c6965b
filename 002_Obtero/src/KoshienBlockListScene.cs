/*
 * Shows the tournament blocks of one season and league, and lets the user switch between sections
 * and leagues. InitWithParam may build the scene's own KoshienData from the scene parameter. If it
 * does not, InitAsync builds it from the shared game state. InitAsync then fetches the tournament
 * content and writes it into both the scene's data and the shared state. StartScene draws the
 * current section. Section buttons and taps on block items redraw through UpdateView, and a league
 * change refetches before redrawing.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using System;

public class KoshienBlockListScene : SceneRoot
{
	[SerializeField]
	private KoshienTournamentViewController _tournamentController;
	[SerializeField]
	private UISprite _leagueSprite;
	[SerializeField]
	private List<Button> _sectionButtons;

	/// <summary>
	/// Scene-local tournament data. It stays null until InitWithParam or InitAsync sets it. Only
	/// season, league and content are copied back into the shared state, never the section.
	/// </summary>
	private KoshienData _koshienData;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file held a button for each section wired to its OnClickSection, and wired the league change and its back button.
		_sectionButtons = KoshienBlockDialogWindow.SectionButtons(gameObject);
		WireTaps("OnTapChangeLeague", "OnTapBack");
	}

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.Empty;
	}

	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader ()
	{
		return Localization.instance.Get ("header_koshien_block_list");
	}

	protected override FooterParam GetFooterParam ()
	{
		return new FooterParam (CommonScene.FooterType.Empty);
	}

	private void OnTapBack()
	{
		Singleton<SceneManager>.Instance.BackScene ();
	}

	public override void OnGlobalNaviBack ()
	{
		OnTapBack ();
	}

	public override void InitWithParam (object sceneParam)
	{
		// An int is taken as a season id and opens league 1 at section 0. A parameter of any other
		// type, or null, leaves this field null, so InitAsync falls back to the shared state.
		if (sceneParam is int) {
			int seasonId = (int)sceneParam;

			_koshienData = new KoshienData();
			_koshienData.seasonId = seasonId;
			_koshienData.leagueId = 1;
			_koshienData.section = 0;
		}
		else if (sceneParam is string) {
			//Push通知で来たとき
			string param = (string)sceneParam;

			_koshienData = new KoshienData();
			_koshienData.InitWithString(param);
		}
		else if (sceneParam is KoshienData) {
			_koshienData = sceneParam as KoshienData;
		}
		
		base.InitWithParam (sceneParam);
	}

	public override void InitAsync (System.Action onComplete)
	{
		GameState state = GameService.New().GetState();
		KoshienData koshienData = state.koshienData;
		// A separate instance is built from the shared state's data only when no scene parameter
		// supplied one.
		if (_koshienData == null) {
			_koshienData = new KoshienData(koshienData);
		}

		KoshienService service = KoshienService.New();
		// The success and error callbacks both end in base.InitAsync, so the scene finishes
		// loading even when the request fails.
		service.KoshienTournament(_koshienData.seasonId, _koshienData.leagueId, content => {
			koshienData.SetContent(content);
			_koshienData.SetContent(content);
			// The shared state takes the season and league that match the content just stored in
			// it.
			koshienData.seasonId = _koshienData.seasonId;
			koshienData.leagueId = _koshienData.leagueId;
			base.InitAsync(onComplete);
		}, meta => {
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
			base.InitAsync(onComplete);
		});
	}

	public override void StartScene ()
	{
		base.StartScene ();
		
		if(_koshienData != null) {
			UpdateView(_koshienData.section);
		}
	}

	/// <summary>
	/// With force true the view is always redrawn. With force false, a request for the section
	/// already shown returns at once.
	/// </summary>
	public void UpdateView(int section, bool force = true)
	{
		if(!force && _koshienData.section == section) {
			return;
		}
		
		bool hasData = _koshienData.koshienGames.Count > 0;
		
		_koshienData.section = section;
		for(int i = 0; i < _sectionButtons.Count; i++)
		{
			// Button i is disabled when it is the current section, and every button is disabled
			// when there are no games. For example, section 2 with data disables only button 2.
			_sectionButtons[i].IsEnabled = hasData && section != i;
		}
		if(hasData) {
			_tournamentController.gameObject.SetActive(true);
			_tournamentController.SetUp(_koshienData, OnTapBlockItem);
		}
		else {
			_tournamentController.gameObject.SetActive(false);
			Singleton<SystemMessageManager>.Instance.OpenDialog(
				Localization.instance.Get("koshien_block_no_data_title"),
				Localization.instance.Get("koshien_block_no_data_message"),
				SystemMessageManager.DialogButtonType.Ok);
		}

		// The league icon is refreshed even when there is no data to show.
		_leagueSprite.spriteName = SpriteNameUtil.GetLeagueIcon(_koshienData.leagueId);
	}

	private void OnTapBlockItem(TournamentItem.TournamentItemParam param)
	{
		// Only block items switch the section; any other item type is ignored.
		var p = param as BlockTournamentItem.Param;
		if(p != null) {
			ShowOtherBlock(p.section);
		}
	}

	private void OnTapChangeLeague()
	{
		if(_koshienData == null) {
			return;
		}
		
		// The clear shield stays up while the league dialog opens and is removed in AddScene's
		// onComplete.
		Singleton<ShieldManager>.Instance.DisplayClearShield ();
		
		Singleton<SceneManager>.Instance.AddScene<KoshienLeagueSelectDialogWindow> (
			onComplete: () => {
				Singleton<ShieldManager>.Instance.HideClearShield ();
			},
			sceneParam: new KoshienLeagueSelectDialogWindow.Param (
				_koshienData.leagueId,
				(leagueId) => {
					// A league id of zero or below changes nothing and sends no request.
					if(leagueId > 0) {
						//すぐに更新したいのでgameStateのほうもKoshienTournamentをとってくる
						GameState state = GameService.New().GetState();
						KoshienData koshienData = state.koshienData;
						
						// The league is stored before the request so the request uses the new
						// league.
						_koshienData.leagueId = leagueId;

						Singleton<ShieldManager>.Instance.DisplayClearShield ();

						KoshienService service = KoshienService.New();
						service.KoshienTournament(_koshienData.seasonId, _koshienData.leagueId, content => {
							_koshienData.SetContent(content);
							koshienData.SetContent(content);
							koshienData.seasonId = _koshienData.seasonId;
							koshienData.leagueId = _koshienData.leagueId;
							// The default force of true redraws the same section with the new
							// league's content.
							UpdateView(_koshienData.section);

							Singleton<ShieldManager>.Instance.HideClearShield ();
						}, meta => {
							// The shield is hidden before the error is handled, so it does not
							// stay up on failure.
							Singleton<ShieldManager>.Instance.HideClearShield ();
							Singleton<SystemMessageManager>.Instance.HandleError(meta);
						});
					}
				}
			)
		);
	}

	private void ShowOtherBlock(int section)
	{
		UpdateView(section, false);
	}

	/// <summary>
	/// Each of the nine section handlers passes its own fixed section number to ShowOtherBlock.
	/// </summary>
	private void OnClickSection0()
	{
		ShowOtherBlock(0);
	}

	private void OnClickSection1()
	{
		ShowOtherBlock(1);
	}

	private void OnClickSection2()
	{
		ShowOtherBlock(2);
	}

	private void OnClickSection3()
	{
		ShowOtherBlock(3);
	}

	private void OnClickSection4()
	{
		ShowOtherBlock(4);
	}

	private void OnClickSection5()
	{
		ShowOtherBlock(5);
	}

	private void OnClickSection6()
	{
		ShowOtherBlock(6);
	}

	private void OnClickSection7()
	{
		ShowOtherBlock(7);
	}

	private void OnClickSection8()
	{
		ShowOtherBlock(8);
	}
}
