/*
 * Shows one baseball cut-in as an added scene. Each static Play method wraps its arguments in a
 * Param subclass and hands it to the SceneManager singleton's AddScene as the scene parameter.
 * InitWithParam casts that parameter back, records the type and callback, enables only the
 * matching animation and front object, and passes the subclass fields to that animation's Setup.
 * StartScene plays the chosen animation; on completion the callback runs at most once and, for
 * every type except GameSet, the scene removes itself. Skip can end a cut-in early, first waiting
 * until StartScene has run, and CoWaitOfCutinEnd lets callers yield until the scene is gone or
 * inactive.
 */
using Beltelio.Scene;
using Obtero.Models.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCutinScene : SceneRoot
{
	/// <summary>
	/// Carries the completion callback and the cut-in kind. PlayGameSet uses it directly because
	/// GameSet needs no other data, while each subclass fixes cutinType in its base call.
	/// </summary>
	public class Param
	{
		public GameCutinCallback	callback;
		public CutinType cutinType;

		public Param(GameCutinCallback callback, CutinType cutinType)
		{
			this.callback	= callback;
			this.cutinType	= cutinType;
		}
	}

	public class ChangeTeamParam : Param
	{
		public string	inningName;
		public string	teamName;
		public List<PlayerAvatarAnimationData> batters;

		/// <summary>
		/// isMyteam picks the type: true gives ChangeMyTeam and false gives ChangeEnemy. That type
		/// later selects which of the two change animations is set up and played.
		/// </summary>
		public ChangeTeamParam(GameCutinCallback callback, bool isMyteam, string inningName, string teamName, List<PlayerAvatarAnimationData> batters) :
			base(callback, isMyteam ? CutinType.ChangeMyTeam : CutinType.ChangeEnemy)
		{
			this.inningName	= inningName;
			this.teamName	= teamName;
			this.batters	= batters;
		}
	}

	public class MyTurnParam : Param
	{
		public string myName;
		public PlayerAvatarAnimationData myData;

		public MyTurnParam(GameCutinCallback callback, string myName, PlayerAvatarAnimationData myData) :
			base(callback, CutinType.MyTurn)
		{
			this.myName	= myName;
			this.myData = myData;
		}
	}

	/// <summary>
	/// Has the same fields as BackHomeParam; only the CutinType passed to the base differs, and
	/// that type decides which animation InitWithParam sets up.
	/// </summary>
	public class TouchUpParam : Param
	{
		public bool						isBattingTurn;
		public string					defenderName;
		public string					runnerName;
		public PlayerAvatarAnimationData	defender;
		public PlayerAvatarAnimationData	runner;

		public TouchUpParam(
			GameCutinCallback callback
			, bool isBattingTurn
			, string defenderName
			, string runnerName
			, PlayerAvatarAnimationData defender
			, PlayerAvatarAnimationData runner
			) :
			base(callback, CutinType.TouchUp)
		{
			this.isBattingTurn	= isBattingTurn;
			this.defenderName	= defenderName;
			this.runnerName		= runnerName;
			this.defender		= defender;
			this.runner			= runner;
		}
	}
	
	public class BackHomeParam : Param
	{
		public bool						isBattingTurn;
		public string					defenderName;
		public string					runnerName;
		public PlayerAvatarAnimationData	defender;
		public PlayerAvatarAnimationData	runner;

		public BackHomeParam(
			GameCutinCallback callback
			, bool isBattingTurn
			, string defenderName
			, string runnerName
			, PlayerAvatarAnimationData defender
			, PlayerAvatarAnimationData runner
			) :
			base(callback, CutinType.BackHome)
		{
			this.isBattingTurn	= isBattingTurn;
			this.defenderName	= defenderName;
			this.runnerName		= runnerName;
			this.defender		= defender;
			this.runner			= runner;
		}
	}

	public class FinePlayParam : Param
	{
		public bool						isBattingTurn;
		public bool						isSuccess;
		public string					defenderName;
		public PlayerAvatarAnimationData	defender;

		public FinePlayParam(
			GameCutinCallback callback
			, bool isBattingTurn
			, bool isSuccess
			, string defenderName
			, PlayerAvatarAnimationData defender
			) :
			base(callback, CutinType.FinePlay)
		{
			this.isBattingTurn	= isBattingTurn;
			this.isSuccess		= isSuccess;
			this.defenderName	= defenderName;
			this.defender		= defender;
		}
	}

	public class StealThirdParam : Param
	{
		public bool						isBattingTurn;
		public string					runnerName;
		public PlayerAvatarAnimationData	runner;

		public StealThirdParam(
			GameCutinCallback callback
			, bool isBattingTurn
			, string runnerName
			, PlayerAvatarAnimationData runner
			) :
			base(callback, CutinType.StealThird)
		{
			this.isBattingTurn	= isBattingTurn;
			this.runnerName		= runnerName;
			this.runner			= runner;
		}
	}

	public class DoubleStealParam : Param
	{
		public bool						isBattingTurn;
		public string					runnerName;
		public PlayerAvatarAnimationData	runner;

		public DoubleStealParam(
			GameCutinCallback callback
			, bool isBattingTurn
			, string runnerName
			, PlayerAvatarAnimationData runner
			) :
			base(callback, CutinType.DoubleSteal)
		{
			this.isBattingTurn	= isBattingTurn;
			this.runnerName		= runnerName;
			this.runner			= runner;
		}
	}

	public class UmpireJudgeParam : Param
	{
		public bool	isSafe;
		public bool	isBattingTurn;

		public UmpireJudgeParam(
			GameCutinCallback callback
			, bool isSafe
			, bool isBattingTurn
			) :
			base(callback, CutinType.UmpireJudge)
		{
			this.isSafe			= isSafe;
			this.isBattingTurn	= isBattingTurn;
		}
	}

	/// <summary>
	/// None is never set by the Play methods. If it reaches the scene, InitWithParam deactivates
	/// every animation and StartScene's default branch removes the scene at once.
	/// </summary>
	public enum CutinType
	{
		None		= 0,
		ChangeMyTeam	= 1,
		ChangeEnemy		= 2,
		GameSet			= 3,
		MyTurn			= 4,
		TouchUp			= 5,
		BackHome		= 6,
		FinePlay		= 7,
		StealThird		= 8,
		DoubleSteal		= 9,
		UmpireJudge 	= 10,
	}

	/// <summary>
	/// Invoked when a cut-in finishes or is skipped. Every call site clears _callback right after
	/// invoking it, so a later finish or skip does not call it again.
	/// </summary>
	public delegate void GameCutinCallback();

	[SerializeField] private UIViewport _cutinCameraViewport;	// カットイン用カメラ
	[SerializeField] private UIViewport _frontCameraViewport;	// UI用カメラ
	// カットイン演出
	[SerializeField] private ChangeTeamAnimation _changeMyTeam;
	/// <summary>
	/// There are two ChangeTeamAnimation instances, and the ChangeMyTeam or ChangeEnemy type picks
	/// one of them for both Setup and Play.
	/// </summary>
	[SerializeField] private ChangeTeamAnimation _changeEnemy;
	[SerializeField] private GameSetAnimation	_gameSet;
	[SerializeField] private MyTurnAnimation	_myTurnAnimation;
	[SerializeField] private TouchUpAnimation	_touchUpAnimation;
	[SerializeField] private BackhomeAnimation	_backHomeAnimation;
	[SerializeField] private FinePlayAnimation	_finePlayAnimation;
	[SerializeField] private StealThirdAnimation _stealThirdAnimation;
	[SerializeField] private DoubleStealAnimation _doubleStealAnimation;
	[SerializeField] private UmpireJudgeAnimation _umpireJudgeAnimation;

	/// <summary>
	/// These companion objects are shown alongside each animation. _changeFront is shared by both
	/// team-change types, and each of the others belongs to one type.
	/// </summary>
	[SerializeField] private GameObject		_changeFront;
	[SerializeField] private GameObject		_myTurnFront;
	[SerializeField] private GameObject		_gameSetFront;
	[SerializeField] private GameObject		_touchUpFront;
	[SerializeField] private GameObject		_backHomeFront;
	[SerializeField] private GameObject		_finePlayFront;
	[SerializeField] private GameObject		_stealThirdFront;
	[SerializeField] private GameObject		_doubleStealFront;
	[SerializeField] private GameObject		_umpireJudgeFront;

	[SerializeField] private PlayerAvatarAnimation _prefab;

	// 終了時のコールバック
	private GameCutinCallback	_callback;

	/// <summary>
	/// Set from the Param in InitWithParam and read by StartScene and CoSkip to pick a branch. It
	/// is left unchanged when the scene parameter is not a Param.
	/// </summary>
	private CutinType _cutinType;
	/// <summary>
	/// Stays false from InitWithParam until StartScene runs. CoSkip waits on it so that a skip
	/// requested early does not fire the callback and remove the scene before the cut-in has
	/// started.
	/// </summary>
	private bool	_isActivatedScene;
	/// <summary>
	/// True while a CoSkip is running, which makes repeated Skip calls do nothing until that
	/// coroutine ends.
	/// </summary>
	private bool	_waitingSkipEnd;

	/// <summary>
	/// Every Play method follows this pattern: it builds the matching Param and passes it to
	/// AddScene. The cut-in reports its end only through the callback, or by the scene going
	/// inactive for CoWaitOfCutinEnd.
	/// </summary>
	public static void PlayChangeTeam(GameCutinCallback callback, bool isMyTeam, string inningName, string teamName, List<PlayerAvatarAnimationData> batters)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new ChangeTeamParam(callback, isMyTeam, inningName, teamName, batters));
	}

	public static void PlayMyTurn(GameCutinCallback callback, string myName, PlayerAvatarAnimationData myData)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new MyTurnParam(callback, myName, myData));
	}

	/// <summary>
	/// GameSet carries no data beyond the callback, so the base Param is used with its type given
	/// explicitly.
	/// </summary>
	public static void PlayGameSet(GameCutinCallback callback)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new Param(callback, CutinType.GameSet));
	}

	public static void PlayTouchUp(GameCutinCallback callback, bool isBattingTurn, string defenderName, string runnerName, PlayerAvatarAnimationData defender, PlayerAvatarAnimationData runner)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new TouchUpParam(callback, isBattingTurn, defenderName, runnerName, defender, runner));
	}

	public static void PlayBackHome(GameCutinCallback callback, bool isBattingTurn, string defenderName, string runnerName, PlayerAvatarAnimationData defender, PlayerAvatarAnimationData runner)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new BackHomeParam(callback, isBattingTurn, defenderName, runnerName, defender, runner));
	}

	public static void PlayFinePlay(GameCutinCallback callback, bool isBattingTurn, bool isSuccess, string defenderName, PlayerAvatarAnimationData defender)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new FinePlayParam(callback, isBattingTurn, isSuccess, defenderName, defender));
	}

	public static void PlayStealThird(GameCutinCallback callback, bool isBattingTurn, string runnerName, PlayerAvatarAnimationData runner)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new StealThirdParam(callback, isBattingTurn, runnerName, runner));
	}

	public static void PlayDoubleSteal(GameCutinCallback callback, bool isBattingTurn, string runnerName, PlayerAvatarAnimationData runner)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new DoubleStealParam(callback, isBattingTurn, runnerName, runner));
	}

	public static void PlayUmpireJudge(GameCutinCallback callback, bool isSafe, bool isBattingTurn)
	{
		SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
		sceneManager.AddScene<GameCutinScene>(null, new UmpireJudgeParam(callback, isSafe, isBattingTurn));
	}

	/// <summary>
	/// Looks the scene up once, then yields one frame at a time while that object is active. It
	/// returns at once if no GameCutinScene is found, and it keeps watching only the object found
	/// at the start.
	/// </summary>
	public static IEnumerator CoWaitOfCutinEnd()
	{
		var scene = Beltelio.Singleton<SceneManager>.Instance.GetScene<GameCutinScene>();
		while (scene != null && scene.gameObject.activeSelf)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Both viewports take the shared UI camera as their source, so every cut-in renders through
	/// the same camera as the UI.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		_cutinCameraViewport.sourceCamera = CameraManager.uiCamera;
		_frontCameraViewport.sourceCamera = CameraManager.uiCamera;
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// Any argument that is not a Param, null included, skips all setup. The type, the callback
		// and the active state of every animation object then stay as they were.
		var param = sceneParam as Param;
		if ( param != null )
		{
			_cutinType	= param.cutinType;
			_callback	= param.callback;

			// Each animation and its front object are enabled only when their type matches, so one
			// pair is visible, or none for None. The two team-change animations share
			// _changeFront.
			_changeMyTeam.gameObject.SetActive( param.cutinType == CutinType.ChangeMyTeam);
			_changeEnemy.gameObject.SetActive( param.cutinType == CutinType.ChangeEnemy);
			_changeFront.SetActive(param.cutinType == CutinType.ChangeMyTeam || param.cutinType == CutinType.ChangeEnemy);

			_myTurnAnimation.gameObject.SetActive( param.cutinType == CutinType.MyTurn);
			_myTurnFront.SetActive(param.cutinType == CutinType.MyTurn);

			_gameSet.gameObject.SetActive( param.cutinType == CutinType.GameSet );
			_gameSetFront.SetActive(param.cutinType == CutinType.GameSet);

			_touchUpAnimation.gameObject.SetActive( param.cutinType == CutinType.TouchUp);
			_touchUpFront.SetActive(param.cutinType == CutinType.TouchUp);

			_backHomeAnimation.gameObject.SetActive( param.cutinType == CutinType.BackHome);
			_backHomeFront.SetActive(param.cutinType == CutinType.BackHome);

			_finePlayAnimation.gameObject.SetActive( param.cutinType == CutinType.FinePlay);
			_finePlayFront.SetActive(param.cutinType == CutinType.FinePlay);

			_stealThirdAnimation.gameObject.SetActive( param.cutinType == CutinType.StealThird);
			_stealThirdFront.SetActive(param.cutinType == CutinType.StealThird);

			_doubleStealAnimation.gameObject.SetActive( param.cutinType == CutinType.DoubleSteal);
			_doubleStealFront.SetActive(param.cutinType == CutinType.DoubleSteal);

			_umpireJudgeAnimation.gameObject.SetActive( param.cutinType == CutinType.UmpireJudge);
			_umpireJudgeFront.SetActive(param.cutinType == CutinType.UmpireJudge);
			
			// Each case casts to its own subclass and calls Setup only if the cast succeeds;
			// otherwise it skips Setup. GameSet needs no data and calls SetUp unconditionally.
			switch ( _cutinType )
			{
			case CutinType.ChangeMyTeam:
			case CutinType.ChangeEnemy:
			{
				var changeParam = param as ChangeTeamParam;
				if ( changeParam != null )
				{
					// For example, ChangeEnemy picks _changeEnemy and passes false as the first
					// Setup argument.
					var temaAnimation = _cutinType == CutinType.ChangeMyTeam ? _changeMyTeam : _changeEnemy ;
					temaAnimation.Setup( _cutinType == CutinType.ChangeMyTeam, changeParam.inningName, changeParam.teamName, changeParam.batters);
				}
				break;
			}
			case CutinType.MyTurn:
			{
				var myParam = param as MyTurnParam;
				if ( myParam != null )
				{
					_myTurnAnimation.Setup( myParam.myName, myParam.myData);
				}
				break;
			}
			case CutinType.GameSet:
			{
				_gameSet.SetUp();
				break;
			}
			case CutinType.TouchUp:
			{
				var touchUpParam = param as TouchUpParam;
				if ( touchUpParam != null )
				{
					_touchUpAnimation.Setup(touchUpParam.isBattingTurn, touchUpParam.defenderName, touchUpParam.runnerName, touchUpParam.defender, touchUpParam.runner);
				}
				break;
			}
			case CutinType.BackHome:
			{
				var backHomeParam = param as BackHomeParam;
				if ( backHomeParam != null )
				{
					_backHomeAnimation.Setup(backHomeParam.isBattingTurn, backHomeParam.defenderName, backHomeParam.runnerName, backHomeParam.defender, backHomeParam.runner);
				}
				break;
			}
			case CutinType.FinePlay:
			{
				var finePlayParam = param as FinePlayParam;
				if ( finePlayParam != null )
				{
					_finePlayAnimation.Setup(finePlayParam.isBattingTurn, finePlayParam.isSuccess, finePlayParam.defenderName, finePlayParam.defender);
				}
				break;
			}
			case CutinType.StealThird:
			{
				var stealThirdParam = param as StealThirdParam;
				if ( stealThirdParam != null )
				{
					_stealThirdAnimation.Setup(stealThirdParam.isBattingTurn, stealThirdParam.runnerName, stealThirdParam.runner);
				}
				break;
			}
			case CutinType.DoubleSteal:
			{
				var doubleStealParam = param as DoubleStealParam;
				if ( doubleStealParam != null )
				{
					_doubleStealAnimation.Setup(doubleStealParam.isBattingTurn, doubleStealParam.runnerName, doubleStealParam.runner);
				}
				break;
			}
			case CutinType.UmpireJudge:
			{
				var ummpireJudgeParam = param as UmpireJudgeParam;
				if ( ummpireJudgeParam != null )
				{
					_umpireJudgeAnimation.Setup(ummpireJudgeParam.isSafe, ummpireJudgeParam.isBattingTurn);
				}
				break;
			}
			}
		}

		// Reset on every init, including when the parameter is not a Param, so a pending CoSkip
		// keeps waiting until the next StartScene.
		_isActivatedScene = false;
	}

	public override void StartScene()
	{
		base.StartScene();
		// Set before playing so that a CoSkip already waiting can proceed on its next frame.
		_isActivatedScene = true;

		switch (_cutinType)
		{
		case CutinType.ChangeMyTeam:
		case CutinType.ChangeEnemy:
		{
			var animation = _cutinType == CutinType.ChangeMyTeam ? _changeMyTeam : _changeEnemy ;
			// The completion handler runs the callback only if a skip has not already consumed it,
			// then removes the scene. Skipping first and letting the animation finish later
			// therefore does not call the callback twice.
			animation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		case CutinType.MyTurn:
		{
			_myTurnAnimation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		case CutinType.GameSet:
		{
			// GameSet's handler runs the callback but does not remove the scene. The scene stays
			// until something else removes it, and CoWaitOfCutinEnd keeps waiting while it stays
			// active.
			_gameSet.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
				}
			);
			break;
		}
		case CutinType.TouchUp:
		{
			_touchUpAnimation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		case CutinType.BackHome:
		{
			_backHomeAnimation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		case CutinType.FinePlay:
		{
			_finePlayAnimation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		case CutinType.StealThird:
		{
			_stealThirdAnimation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		case CutinType.DoubleSteal:
		{
			_doubleStealAnimation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		case CutinType.UmpireJudge:
		{
			_umpireJudgeAnimation.Play(
				()=>
				{
					if ( _callback != null ){_callback();_callback=null;}
					Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				}
			);
			break;
		}
		// Reached for None or any value without a case: nothing plays, and the scene is removed
		// without calling the callback.
		default:
		{
			Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
			break;
		}
		}
	}

	/// <summary>
	/// Ignored while a skip is already pending. Otherwise it starts CoSkip, which waits for
	/// StartScene if Skip is called right after the scene is added.
	/// </summary>
	public void Skip()
	{
		if (_waitingSkipEnd)
			return;

		StartCoroutine(CoSkip());
	}

	private IEnumerator CoSkip()
	{
		// Raised before the wait so that a second Skip made during the wait is ignored.
		_waitingSkipEnd = true;
		// Polls each frame until StartScene sets _isActivatedScene. InitWithParam clears it again,
		// so a skip requested during init waits for the following start.
		while (!_isActivatedScene) {
			yield return null;
		}

		// Skipping any data-carrying cut-in fires the callback immediately, unless the animation
		// already did, and removes the scene. The animation's own completion handler later finds
		// _callback null.
		switch (_cutinType)
		{
			case CutinType.ChangeMyTeam:
			case CutinType.ChangeEnemy:
			case CutinType.MyTurn:
			case CutinType.TouchUp:
			case CutinType.BackHome:
			case CutinType.FinePlay:
			case CutinType.StealThird:
			case CutinType.DoubleSteal:
			case CutinType.UmpireJudge:
			{
				if ( _callback != null ){
					_callback();
					_callback=null;
				}
				Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				break;
			}
			// GameSet ignores skips: there is no callback and no removal.
			case CutinType.GameSet:
			{
				break;
			}
			default:
			{
				Beltelio.Singleton<SceneManager>.Instance.RemoveScene<GameCutinScene>();
				break;
			}
		}

		// Cleared after the branch so that Skip works again for a later cut-in shown by this
		// object.
		_waitingSkipEnd = false;
		yield break;
	}
}
