/*
 * Board square that stops the player for a team battle against a rival avatar. OnStop either
 * resumes a battle already in play or asks PracticeTeamBattleService for details, copies the
 * square's attributes into the practice state's teamBattle record, shows the mini-game explanation
 * once per event, and opens the batting or pitching-duel mini-game. The mini-game calls back
 * through the parameters built in GetMinigameSceneParam: on opening, after each action, which
 * sends an attack, and at the end. Resume data is saved at each phase change, and at the end the
 * record is dropped and the square flips back to normal.
 */
using UnityEngine;
using Beltelio;

using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class TeamBattleSquare : PlayerSquare
{
	[SerializeField] private Fukidashi			_fukidashi;

	private TeamBattleSquareAttrsData _attrs;

    // 操作を受け付けない
    public override bool isForceStop { get { return true; } }

    protected override string flipSquareImageNamePrefix { get { return "square_event_rival_change_"; } }

    public override void SetUp(PracticeController practiceController, int index, SquareBase square, SquareData squareData, System.Action onPassFinished, System.Action onStopFinished)
    {
		base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);

		// These attributes feed every later step: event id, mini-game type, rival, team and
		// scores.
		_attrs = squareData.GetTypedAttrs<TeamBattleSquareAttrsData>();

		// アバターの表示
		PlayerAvatarAnimationData rivalPlayerAnimationData = PlayerAvatarAnimationData.Create(_attrs.player, PlayerAvatarAnimationData.CostumeType.Normal);
		SetUpAvatar(rivalPlayerAnimationData);

		_fukidashi.HideInstantly();
    }

    public override void OnStop() 
    {
    	PrepareStop();

    	_practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand, false);

		PracticeTeamBattleService practiceTeamBattleService = PracticeTeamBattleService.New();

		// 対決ゲームを開始する
		PracticeState practiceState = practiceTeamBattleService.GetState();
		// A resume in the play or attack phase skips the Detail request and the explanation board
		// and goes straight to the mini-game, after re-filling teamBattle from the attributes; any
		// other resume phase starts over like a fresh stop.
		if(practiceState.resumed)
		{
			switch(practiceState.resumePhase)
			{
			case PracticeState.ResumePhase.TeamBattlePlay:
			case PracticeState.ResumePhase.TeamBattleAttack:
				InitTeamBattleValues();
				StartMiniGame();
				break;
			default:
				GetDetailThenStartMiniGame();
			break;
			}
		}
		else
		{
			GetDetailThenStartMiniGame();
		}
    }

    private void GetDetailThenStartMiniGame()
    {
		PracticeTeamBattleService practiceTeamBattleService = PracticeTeamBattleService.New();

		// 対決ゲームを開始する
		PracticeState practiceState = practiceTeamBattleService.GetState();
		practiceTeamBattleService.Detail(
			_attrs.eventId,
			_attrs.minigameType,
			practiceState.practiceToken,
			delegate
			{
				InitTeamBattleValues();
				DefaultStartMiniGame();
			},
			delegate(Metadata meta)
			{	
				SystemMessageManager.Instance.HandleError(meta);
			}
		);
    }

    private void InitTeamBattleValues()
    {
    	PracticeState practiceState = PracticeTeamBattleService.New().GetState();
    	// teamBattle must already exist on the state; this method fills in its fields and does not
    	// create it.
    	PracticeTeamBattleInfo teamBattle = practiceState.teamBattle;
    	
    	teamBattle.eventId 						= _attrs.eventId;
		teamBattle.rivalData					= _attrs.player;
		teamBattle.rivalTeam					= _attrs.team;
		teamBattle.points						= _attrs.teamBattleScores;
		// The current totals are copied into the init fields at this moment, so calling this again
		// on resume takes a new snapshot.
		teamBattle.initUserPoint				= teamBattle.totalUserPoint;
		teamBattle.initTeamPoint				= teamBattle.totalTeamPoint;
		teamBattle.miniGameType					= _attrs.minigameType;
    	teamBattle.backgroundId					= _attrs.background;

		teamBattle.eventType					= Obtero.Const.EventType.TeamBattle;
		teamBattle.eventRaidType				= EventRaidType.Player;
		teamBattle.difficulty					= _attrs.difficultyType;
		teamBattle.eventMinigameType			= EventMinigameType.TeamBattle;
		teamBattle.completeStory				= _attrs.finishStory;
		teamBattle.startStory					= StoryData.CreateStory(_attrs.player.syllable, _attrs.player.avatarId, CharacterType.Avatar, CharacterStanding.Left, CharacterExpression.Normal);
    }

    private void DefaultStartMiniGame()
    {
		PracticeState practiceState = PracticeTeamBattleService.New().GetState();
		// Counts restart at zero; pitching and pitching duel allow 3 actions, while batting and
		// any other type allow 5.
		practiceState.teamBattle.actionCount = 0;
		switch(practiceState.miniGame.miniGameType)
		{
		case MinigameType.Pitching:
		case MinigameType.PitchingDuel:
			practiceState.teamBattle.actionAmount = 3;
			break;
		case MinigameType.Batting:
		default:
			practiceState.teamBattle.actionAmount = 5;
			break;
		}

		// Saving the play phase before the explanation lets a later resume go straight to
		// StartMiniGame without the board.
		practiceState.resumePhase = PracticeState.ResumePhase.TeamBattlePlay;
		practiceState.SaveResumeData();

		PlayExplanationBoard(
			delegate
			{
				StartMiniGame();
			}
		);
    }

    private void StartMiniGame()
    {
    	_practiceController.HideTalker(null);

		MiniGameScene.SceneParam minigameSceneParam = GetMinigameSceneParam();

		PracticeState practiceServiceState = PracticeService.New().GetState();
		// Batting and any unlisted type use the batting scene; both pitching types use the
		// pitching-duel scene.
		switch(practiceServiceState.miniGame.miniGameType)
		{
		case MinigameType.Batting:
			MiniGameBattingScene.PlayEventAnimation(minigameSceneParam);
			break;
		case MinigameType.Pitching:
		case MinigameType.PitchingDuel:
			MiniGamePitchingDuelScene.PlayEventAnimation(minigameSceneParam);
			break;
		default:
			MiniGameBattingScene.PlayEventAnimation(minigameSceneParam);
			break;
		}
    }
	
    private void OnMiniGameOpen()
    {
    	// リリースしないでMiniGameに受け渡し
    	ReleaseAvatar();

    	FixPlayerAvatarPosition();
    }

    private void OnAttack()
    {
		PracticeTeamBattleService practiceTeamBattleService = PracticeTeamBattleService.New();
		PracticeState practiceState = practiceTeamBattleService.GetState();
		// A stored request, when present, is sent as it is; otherwise the attack is built from the
		// current action points, the bonus-damage check and the practice token.
		if(practiceState.teamBattle.teamBattleAttackRequest != null)
		{
			practiceTeamBattleService.Attack(practiceState.teamBattle.teamBattleAttackRequest,
				delegate
				{
					// OnAttackSuccess resets and saves the resume data before the result is shown.
					OnAttackSuccess();
					ShowResult();
				},
				delegate(Metadata meta)
				{	
					SystemMessageManager.Instance.HandleError(meta);
				}
			);
		}
		else
		{
			practiceTeamBattleService.Attack(
				_attrs.eventId,
				practiceState.miniGame.miniGameType,
				practiceState.teamBattle.actionPoint,
				practiceState.teamBattle.rawActionPoint,
				DuelLogic.IsApplyBonusDamage(practiceState.teamBattle),
				practiceState.practiceToken,
				delegate
				{
					OnAttackSuccess();
					ShowResult();
				},
				delegate(Metadata meta)
				{	
					SystemMessageManager.Instance.HandleError(meta);
				}
			);
		}
    }

    private void OnAttackSuccess()
    {
    	PracticeState practiceState = PracticeTeamBattleService.New().GetState();
		
		// Replaces this square with a normal one, returns the phase to Idle and drops the stored
		// request, all saved together by the call below.
		practiceState.ChangeSquareData(_squareIndex, SquareData.CreateNormalSquareData());
		practiceState.resumePhase = PracticeState.ResumePhase.Idle;
		practiceState.teamBattle.teamBattleAttackRequest = null;

		practiceState.SaveResumeData();
    }
	
    private void ShowResult()
    {
		PracticeState practiceState = PracticeTeamBattleService.New().GetState();
		switch(practiceState.miniGame.miniGameType)
		{
		case MinigameType.Batting:
			ShowResult<MiniGameBattingScene>();
			break;
		case MinigameType.Pitching:
		case MinigameType.PitchingDuel:
			ShowResult<MiniGamePitchingDuelScene>();
			break;
		default:
			ShowResult<MiniGameBattingScene>();
			break;
		}
    }

    private void ShowResult<T>() where T : MiniGameScene
    {
    	T activeScene = SceneManager.Instance.GetActiveScene<T>();
    	if(activeScene != null)
    	{
    		// ミニゲーム画面の時は、結果表示のみ
    		activeScene.ShowResult();
    	}
    	else
    	{
			// Without an open scene of that type, a new one is added with fresh callbacks from
			// GetMinigameSceneParam.
			MiniGameScene.SceneParam minigameSceneParam = GetMinigameSceneParam();

			SceneManager.Instance.AddScene<T>(null, minigameSceneParam, false);
    	}
    }

    private void OnMiniGameFinish()
    {
    	// 終了したのでTeamBattle情報消す
		PracticeState practiceState = PracticeTeamBattleService.New().GetState();
		practiceState.teamBattle = null;
		practiceState.SaveResumeData();
		
		// 元に戻す
		FlipToNormalSquare(
			delegate
			{
				// _onStopFinished runs only after the flip back to a normal square completes.
				_onStopFinished();
			}
		);
    }

    private MiniGameScene.SceneParam GetMinigameSceneParam()
    {
    	// All three callbacks point back at this square, linking the mini-game's open, per-action
    	// and finish events to OnMiniGameOpen, OnAttack and OnMiniGameFinish.
    	MiniGameScene.SceneParam param = new MiniGameScene.SceneParam();
    	param.controller		= _practiceController;
    	param.onComplete		= OnMiniGameFinish;
    	param.onShowComplete	= OnMiniGameOpen;
    	param.onActionComplete	= OnAttack;

		return param;
    }

	public void PlaySerif(string serif)
	{
		_fukidashi.Play(serif, string.Empty, 0.02f, false, Fukidashi.FukidashiColor.Brown);
		// Invoke finds HideSerif by name after 3 seconds, so renaming that method silently stops
		// the bubble from hiding.
		this.Invoke("HideSerif", 3);
	}

	public void HideSerif()
	{
		_fukidashi.Hide();
	}

	private void PlayExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
	{
		PracticeState practiceServiceState = PracticeService.New().GetState();
		TutorialManager.Explanation explanation = TutorialManager.Explanation.MinigameBatting;
		switch(practiceServiceState.miniGame.miniGameType)
		{
		case MinigameType.Pitching:
		case MinigameType.PitchingDuel:
			explanation = TutorialManager.Explanation.MinigameDuelPitching;
			break;
		default:
			explanation = TutorialManager.Explanation.MinigameBatting;
			break;
		}

		// Read state is kept per event id and explanation, so each event shows each board once.
		bool isAlreadyRead = TutorialManager.Instance.HasReadExplanation(_attrs.eventId, explanation);
	
		if(isAlreadyRead == false)
		{
			//読んでない場合説明見る
			ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(explanation, onComplete);
			// The read flag is set right after opening, not when the board is closed.
			ExplanationBoardScene.Open(param);

			//既読フラグを立てる
			TutorialManager.Instance.ReadExplanation(_attrs.eventId, explanation);

		}else if(onComplete != null) {
			                    
			// Already read: the continuation runs at once, and a null onComplete simply ends here.
			onComplete();
		}
	}
}
