using UnityEngine;
using System.Collections;
using Beltelio;
using Obtero.Logic;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;


/// <summary>
/// Hub scene. Initialisation sets up the buttons first, then loads stamina info and friend request
/// counts in sequence, and only then fills the badges.
/// </summary>
public class SchoolScene : SceneRoot
{
	/*================================================================================
	プロパティ
	================================================================================*/

	public override bool	triggerGC { get { return true; } }
	/** BGM */
	public override BgmId	bgmId { get { return BgmId.Common; } }



	/*================================================================================
	SerializeField
	================================================================================*/

	[SerializeField] private SchoolButtonObject	_friendButton;
	[SerializeField] private SchoolButtonObject	_managerButton;
	[SerializeField] private SchoolButtonObject	_helpButton;
	[SerializeField] private SchoolButtonObject	_schoolGuideButton;
	[SerializeField] private SchoolButtonObject	_positionButton;
	[SerializeField] private SchoolButtonObject	_infirmaryButton;
	[SerializeField] private SchoolButtonObject	_lobiCommunityButton;

	[SerializeField] private UISprite		_helpPlateLabel;


	// LEFT UPPER
	[SerializeField] private GameObject		_friendApprovalPendingGroup;//Pend.承認待ちフレンド
	[SerializeField] private NumberImage	_friendApprovalPendingNumber;
	[SerializeField] private GameObject		_friendPendingGroup;// Pend.わたしがフレンドリクエストを保留中
	[SerializeField] private NumberImage	_friendPendingNumber;

	//重要)CUTIEアイテム
	[SerializeField] private GameObject		_cutieUsingItem;
	[SerializeField] private GameObject		_cutieBadCondition;
	[SerializeField] private GameObject		_cutieFinishItem;
	
	// RIGHT UPPER
	[SerializeField] private GameObject		_recoveryGroup;
	[SerializeField] private NumberImage	_recoveryNumber;
	// FARM
	[SerializeField] private GameObject		_farmOfferBalloon;
	

	/*================================================================================
	パブリック関数
	================================================================================*/

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file wired each building's tap to its handler.
		SchoolButtonObject[] buttons = { _friendButton, _managerButton, _helpButton, _schoolGuideButton, _positionButton, _infirmaryButton, _lobiCommunityButton };
		string[] handlers = { "OnTapFriend", "OnTapManager", "OnTapHelp", "OnTapSchoolGuide", "OnTapPosition", "OnTapInfirmary", "OnTapLobiCommunity" };
		for( int i = 0; i < buttons.Length; i++ )
		{
			UIButtonMessage m = buttons[i].gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = handlers[i];
		}
	}

	public override void InitAsync( System.Action onComplete )
	{
		// base.InitAsync is called on every path, success or failure, so onComplete always fires
		// and the scene never stalls. On a failed request SetInfo is skipped, and the badges keep
		// their serialized state.
		StartCoroutine (
			this.ButtonSetting (
				() =>
				{
					PlayerService.New().StaminaInfo (
						() =>
						{
							FriendService.New().RequestsCountInfo (
								() =>
								{
									this.SetInfo ();
									base.InitAsync( onComplete );
								},
								(meta) =>
								{
									base.InitAsync( onComplete );
									Singleton<SystemMessageManager>.Instance.HandleError( meta );
								}
							);
						},
						(meta) =>
						{
							base.InitAsync( onComplete );
							Singleton<SystemMessageManager>.Instance.HandleError( meta );
						}
					);
				}
			)
		);
	}

	/// <summary>
	/// Each button's SetUp runs to completion, one after another, before any ripple plays. The
	/// manager button is set up as disabled until the Mission expansion tutorial phase has been
	/// passed.
	/// </summary>
	IEnumerator ButtonSetting( System.Action onComplete )
	{
		// This value is read here and not used anywhere else in the routine.
		var isAppleGuard = ApplicationLogic.Instance.isAppleGuard;
		yield return StartCoroutine(_friendButton.SetUp(true));

		var isPassedTutorial = MyUserData.Instance.IsPassedTutorialExpansionPhase( TutorialPhaseLargeData.ExpansionPhaseClass.Mission );
		if( isPassedTutorial == true )
		{
			yield return StartCoroutine(_managerButton.SetUp(true));
		}
		else
		{
			yield return StartCoroutine(_managerButton.SetUp(false));
		}

		yield return StartCoroutine(_helpButton.SetUp(true));
		yield return StartCoroutine(_schoolGuideButton.SetUp(true));
		yield return StartCoroutine(_positionButton.SetUp(true));
		yield return StartCoroutine(_infirmaryButton.SetUp(true));

		//ボタンの波紋エフェクト
		this._friendButton.Play();
		if (isPassedTutorial == true) {
			this._managerButton.Play();
		}
		this._helpButton.Play();
		this._schoolGuideButton.Play();
		this._positionButton.Play();
		this._infirmaryButton.Play();

		//問い合わせ
		this._lobiCommunityButton.gameObject.SetActive( false );

		this._helpPlateLabel.MakePixelPerfect();
		
		// コールバック
		if ( onComplete != null )
		{
			onComplete ();
		}
	}
	
	public override void StartScene()
	{
		base.StartScene();
	}
	
	private void SetInfo()
	{
		var userMine = MyUserData.Instance;
		
		// Pend.承認待ちフレンド
		var friendRequestReceivedCount = userMine.friendRequestReceivedCount;
		// A count of zero or below hides the whole badge group, and no "0" is ever shown.
		if( friendRequestReceivedCount > 0 )
		{
			// 数字
			_friendApprovalPendingGroup.SetActive(true);
			_friendApprovalPendingNumber.SetNumber(friendRequestReceivedCount);
		}
		else
		{
			_friendApprovalPendingGroup.SetActive(false);
		}
		
		// Pend.わたしがフレンドリクエストを保留中
		var friendRequestSentCount = userMine.friendRequestSentCount;
		if( friendRequestSentCount > 0 )
		{
			// 数字
			_friendPendingGroup.SetActive(true);
			_friendPendingNumber.SetNumber(friendRequestSentCount);
		}
		else
		{
			_friendPendingGroup.SetActive(false);
		}

		// '重要)CUTIEアイテム 
		var userCutieGrowthItemProgress = userMine.userCutieGrowthItemProgress;
		// The in-use marker shows only when all four checks pass: progress exists, an item id is
		// set, the condition is Fine, and the item is still in progress. Any other case
		// clears all three markers.
		if( userCutieGrowthItemProgress != null && userCutieGrowthItemProgress.cutieGrowthItemId.HasValue && (userCutieGrowthItemProgress.GetCurrentCondition() == CutieConditionType.Fine) && userCutieGrowthItemProgress.IsProgress() == true )
		{
			// 使用中
			_cutieUsingItem.SetActive(true);
			_cutieBadCondition.SetActive(false);
			_cutieFinishItem.SetActive(false);
		}
		else
		{
			//なし
			_cutieUsingItem.SetActive(false);
			_cutieBadCondition.SetActive(false);
			_cutieFinishItem.SetActive(false);
		}

		// アイテム情報
		_recoveryGroup.SetActive(true);
		_recoveryNumber.SetNumber(userMine.remainStaminaRecoveryCount);

		//リーグ人事募集中
		_farmOfferBalloon.SetActive(MyUserData.Instance.farmOfferLeagueId > 0);
	}
	
	
	public override void Format()
	{
		base.Format();
	}
	
	
	private void OnTapButton()
	{
	}
	
	//フレンド
	private void OnTapFriend()
	{
		OnTapButton();
		Singleton<SceneManager>.Instance.ChangeScene<FriendScene>(null, true);
    }

	/// <summary>
	/// Before the Mission tutorial phase is passed, tapping this button shows an explanation talk
	/// in place of the scene change.
	/// </summary>
	private void OnTapManager()
	{
		OnTapButton();
		
		// チュートリアルをしていなかったら、ファーム経営者の説明を出す
		var isPassedTutorial = MyUserData.Instance.IsPassedTutorialExpansionPhase( TutorialPhaseLargeData.ExpansionPhaseClass.Mission );
		if( isPassedTutorial == true )
		{
			Singleton<SceneManager>.Instance.ChangeScene<CutieTopScene>(null, true);
		}
		else
		{
			// This stops a second talk from opening on top of one that is already running.
			if( TalkLargeScene.inTalk == true )
			{
				return;
			}
			var serif = Localization.instance.Get("school_description_on_tap_manager");
			TalkLargeScene.Open(
				StoryData.CreateStory( serif, 201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal ),
				null,
				null,
				TalkSceneBase.CloseType.Auto,
				true
				);
		}
	}
	
	//ヘルプ
	private void OnTapHelp()
	{
		OnTapButton();
		Singleton<SceneManager>.Instance.ChangeScene<LibraryScene>(null, true);
	}

	//ガイド
	private void OnTapSchoolGuide()
	{
		OnTapButton();
		Singleton<SceneManager>.Instance.ChangeScene<SchoolGuideScene>(null, true);
	}
	
	//ポジション
	private void OnTapPosition()
	{
		OnTapButton();
		Singleton<SceneManager>.Instance.ChangeScene<OrderWishScene>(null, true);
	}

	//保健室
	private void OnTapInfirmary()
	{
		OnTapButton();
		Singleton<SceneManager>.Instance.ChangeScene<InfirmaryScene>(null, true);
	}

	//問い合わせ
	private void OnTapLobiCommunity()
	{
		OnTapButton();
		LobiCommunity.Open();
	}

	private void TalkCharacter(string serifKey)
	{
		PlayTalkByCutie( Localization.instance.Get( serifKey ), CharacterExpression.Normal );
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

	// CUTIEボタンの背景を変更
	private void ChangeCutieButtonBackground()
	{
		var userCutieGrowthItemProgress = MyUserData.Instance.userCutieGrowthItemProgress;
		// Once the bad-condition or finished marker is showing, it stays. Later frames return
		// early, so a marker never goes back to in-use.
		if( userCutieGrowthItemProgress == null ||
		    !userCutieGrowthItemProgress.cutieGrowthItemId.HasValue ||
		    _cutieBadCondition.activeSelf ||
		    _cutieFinishItem.activeSelf )
		{
			return;
		}

		if( userCutieGrowthItemProgress.GetCurrentCondition() != CutieConditionType.Fine )
		{
			_cutieUsingItem.SetActive(false);
			_cutieBadCondition.SetActive(true);
			_cutieFinishItem.SetActive(false);
		}
		else if( userCutieGrowthItemProgress.IsProgress() == false )
		{
			_cutieUsingItem.SetActive(false);
			_cutieBadCondition.SetActive(false);
			_cutieFinishItem.SetActive(true);
		}
	}

	void Update()
	{
		this.ChangeCutieButtonBackground();
	}
}
