/*
 * Routes minigame UI calls to the shared common controller and to at most one event-specific
 * controller. SetUIControllers copies the controllers from the UI scene and must run before Setup.
 * Setup chooses the event controller from the current minigame's event type, shows or hides the
 * frame by screen type, and hands the common score, combo and bonus objects to the chosen
 * controller. Later show, hide and shoot calls are forwarded only when a controller was chosen;
 * otherwise the coroutine methods return null.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Models.State;
using static Obtero.Const;
using EventType = Obtero.Const.EventType;

/// <summary>
/// ミニゲームのUIクラス.
/// </summary>
public class MiniGameUIController : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// RAID用UIManager.
	/// </summary>
	private MiniGameSingleRaidUIController _raid;

	/// <summary>
	/// チームバトル用UIManager.
	/// </summary>
	private MiniGameTeamBattleUIController _teamBattle;

	/// <summary>
	/// チーム対戦用UIManager.
	/// </summary>
	private MiniGameTeamShowdownUIController _teamShowdown;

	/// <summary>
	/// イベント用UIManager.
	/// </summary>
	private MiniGameEventUIControllerBase _eventUiController;

	/// <summary>
	/// レイドチケット獲得演出.
	/// </summary>
	private RaidTicketGetAnimation _raidTicketGetAnimation;

	/// <summary>
	/// 社団戦用UIManager.
	/// </summary>
	private MiniGameCorpsUIController _corps;

	/// <summary>
	/// ミニゲームで使われる共通部のUIロジック.
	/// </summary>
	public MiniGameCommonUIController common { get; private set; }
	
	/// <summary>
	/// Talk用UIManager.
	/// </summary>
	public MiniGameTalkUIController talk { get; private set; }

	/// <summary>
	/// ダービー用UIManager.
	/// </summary>
	protected virtual MiniGameDerbyUIController _derby { get { return null; } }

	public void SetUIControllers(MiniGameUIScene miniGameUIScene)
	{
		common            = miniGameUIScene.common;
		talk              = miniGameUIScene.talk;
		_raid             = miniGameUIScene.raid;
		_teamBattle       = miniGameUIScene.teamBattle;
		_teamShowdown     = miniGameUIScene.teamShowdown;
		_raidTicketGetAnimation = miniGameUIScene.raidTicketGotAnimation;
		_corps 					= miniGameUIScene.corps;
	}

	public virtual void Setup(MiniGameScene.SceneParam param, MiniGameTap.OnClick onClickRect, MiniGameTap.OnClick onClickButton)
	{
		common.Setup(param, onClickRect, onClickButton);
        
		// The raid, team battle and corps objects start inactive, and only the chosen controller
		// is activated further down.
		_raid.gameObject.SetActive(false);
		_teamBattle.gameObject.SetActive(false);
		_corps.gameObject.SetActive(false);
        
		MiniGameState miniGame = MiniGameHelper.GetMiniGameState();
		switch (miniGame.miniGame.eventType)
		{
		// Campaign assigns nothing, so the controller from any earlier Setup stays in place.
		case EventType.Campaign:
			break;

		case EventType.Raid:
		case EventType.Duel:
			// Knock minigames in raid or duel events get no event UI; other minigame types use the
			// raid controller.
			if (miniGame.miniGame.miniGameType == MinigameType.Knock) {
				_eventUiController = null;
			} else {
				_eventUiController = _raid;
			}
			break;
					
		case EventType.TeamBattle:
			_eventUiController =  _teamBattle;
			break;

		case EventType.Derby:
			// _derby is null in this class, so derby events get no event UI unless a subclass
			// overrides it.
			_eventUiController = _derby;
			break;

		case EventType.TeamShowdown:
			_eventUiController = _teamShowdown;
			break;

		case EventType.Corps:
			_eventUiController = _corps;
			break;

		// Any other event type falls back to the raid controller.
		default:
			_eventUiController = _raid;
			break;
		}
		
		MiniGameScene.Screen type = Obtero.Const.GetScreenType(miniGame.miniGame.eventMinigameType);
		switch (type)
		{
		case MiniGameScene.Screen.Wide:
			common.HideFrame();
			break;

		default:
			common.ShowFrame();
			break;
		}
			
		if (_eventUiController != null) {
			_eventUiController.gameObject.SetActive(true);
                  
			// These are assigned before the controller's Setup because its shoot coroutines read
			// score, combo and bonus.
			_eventUiController.score  = common.GetScoreObject();
			_eventUiController.combo  = common.GetComboObject();
			_eventUiController.bonus  = common.GetBonusObject();
                    
			_eventUiController.Setup();
		}
	}
	
	public void SetAvatarFaceAtlas(UIAtlas atlas)
	{
		_teamShowdown.SetAvatarFaceAtlas(atlas);
	}

	public void SetBonusBalloon()
	{
		common.SetBonusBalloon(_corps.bonusBalloonH);
	}

	public void ShowStartUI()
	{
		if (_eventUiController != null) {
			_eventUiController.ShowStartUI();
		}
	}

	public void HideStartUI()
	{
		if (_eventUiController != null) {
			_eventUiController.HideStartUI();
		}
	}
	
	public void ShootItemBonus(MiniGameShootDoubleNumber.OnCompleteDelegate callback)
	{
		if (_eventUiController != null) {
			_eventUiController.ShootItemDouble(common.GetCutinNumberPosition(), callback);
		}
	}

	public Coroutine PlayStart()
	{
		return StartCoroutine(common.CoPlayStartEnd(true));
	}

	public Coroutine PlayEnd()
	{
		return StartCoroutine(common.CoPlayStartEnd(false));
	}

	public Coroutine HideStartEnd()
	{
		return StartCoroutine(common.CoHideStartEnd());
	}

	public virtual void ShowPlayUI()
	{
		if (_eventUiController != null) {
			_eventUiController.ShowPlayUI();
		}
	}
	
	public virtual void HidePlayUI()
	{
		if (_eventUiController != null) {
			_eventUiController.HidePlayUI();
		}
	}

	public Coroutine CoShootScoreNumber()
	{
		// A null return lets callers still yield on the result, which then waits only one frame
		// when there is no event UI.
		if (_eventUiController == null) { return null; }
		return StartCoroutine(_eventUiController.CoShootScoreNumber());
	}
	
	public Coroutine CoShootComboNumber()
	{
		if (_eventUiController == null) { return null; }
		
		return StartCoroutine(_eventUiController.CoShootComboNumber());
	}

	public Coroutine CoShootBonusNumber(long bonus)
	{
		if (_eventUiController == null) { return null; }

		return StartCoroutine(_eventUiController.CoShootBonusNumber(bonus));
	}

	public Coroutine ShowGetRaidTicketAnimation()
	{
		MiniGameState miniGame = MiniGameHelper.GetMiniGameState();
		// Only single raid minigames carry a won ticket. Their state is cast to PracticeRaidInfo
		// to read it, and a missing ticket returns null.
		if (miniGame.miniGame.eventMinigameType == EventMinigameType.SingleRaid) {
			PracticeRaidInfo data = (PracticeRaidInfo)miniGame.miniGame;
			if (data.gotRaidTicket != null) {
				return StartCoroutine(CoShowGetRaidTicketAnimation(data.gotRaidTicket, data.gotRaidTicketAmount));
			}
		}
		return null;
	}

	private IEnumerator CoShowGetRaidTicketAnimation(ItemData ticketData, int gotAmount)
	{
		// The total shown is the amount the user currently holds, read before the animation
		// starts.
		int totalAmount = MyUserData.Instance.GetItemHavingAmount(ticketData.id);

		_raidTicketGetAnimation.gameObject.SetActive(true);
		_raidTicketGetAnimation.PlayAnimation(ticketData, gotAmount, totalAmount, null, null, false);
	
		// Polls each frame so the returned Coroutine finishes only when the ticket animation stops
		// playing.
		while (_raidTicketGetAnimation.isPlaying) { yield return 0; }
	}
}
