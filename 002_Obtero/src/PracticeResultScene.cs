/*
 * Runs the practice result screen. Init reads the practice state, takes pooled player and cutie
 * avatars and passes them to the result panel, and StartScene then plays that panel's animation.
 * When the animation ends, a dialog may list overflow gifts and the OK button is enabled. Pressing
 * OK may first offer a friend request to the pair-training partner, then either plays a rank-up
 * sequence or returns to the practice list. The rank-up OK handler can also check an ad reward
 * count and, depending on the ranks and a stored preference, open a star-rating prompt that may
 * grant a reward. Each step fetches the practice state through a new service object instead of
 * keeping it in a field, and the avatars go back to the pool before a transition made through
 * StartTransitionInternal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class PracticeResultScene : SceneRoot
{
	[SerializeField] private PracticeResultPanel	resultPanel;
	[SerializeField] private Button					okButton;
	[SerializeField] private PracticeRankupController	rankupPanel = null;
	[SerializeField] private PlayerAvatarAnimation		_playerAvatarPrefab = null;
	private PlayerLargeData _playerData = null;
	private PlayerAvatarAnimation _playerAvatar = null;
	[SerializeField] private CutieAvatarAnimation		_cutieAvatarPrefab = null;
    private CutieAvatarAnimation _cutieAvatar = null;
	/// <summary>
	/// beforeRank, afterRank and _playerId are only filled in by CoDelayShowRankUp, so the rating
	/// checks that read them hold real values only after the rank-up animation has started.
	/// </summary>
	private int beforeRank;
	private int afterRank;
	private int _playerId;
	private int ratingCount;

	//無理やり感あるが仕方ない。。
	private delegate void OnComplete();
	/// <summary>
	/// Set by OpenGiftPopup and run at most once by OnGiftPopupComplete, which clears it after
	/// calling it.
	/// </summary>
	private OnComplete	_onGiftPopupComplete = null;

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired
		okButton.onClicked = OkResultClick;
		// GetComponentInChildren with true also finds a Button on an inactive object, so the
		// hidden rank-up panel can be wired here. The handler is passed as a string that matches
		// OnRankupOkClick below.
		WireTaps(new GameObject[] { rankupPanel.GetComponentInChildren<Button>(true).gameObject }, new string[] { "OnRankupOkClick" });
	}

	public override void Init()
	{
		base.Init();

		InitResultAnimation();
	}

	/// <summary>
	/// The avatars must exist before resultPanel.Setup, because Setup receives them.
	/// </summary>
	private void InitResultAnimation()
	{
		PracticeService service = PracticeServiceGenerated.New();
		PracticeState practiceState = service.GetState();

		_playerData = practiceState.player;
		this.SetupAvatar();

		_onGiftPopupComplete = null;
		// Stays disabled until ResultComplete runs after the result animation.
		this.okButton.IsEnabled	= false;
		this.rankupPanel.Hide();
		this.resultPanel.Setup(_playerAvatar, _cutieAvatar);
	}

	/// <summary>
	/// Each avatar type's pool is registered only once, with one prepared object. An avatar already
	/// held in the field is reused when Init runs again.
	/// </summary>
	private void SetupAvatar()
	{
        if (!Singleton<PoolingManager>.Instance.IsPooling<CutieAvatarAnimation>())
		{
            Singleton<PoolingManager>.Instance.AddPoolingObject<CutieAvatarAnimation>(_cutieAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
		}
		if (!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(_playerAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
		}

		if (_playerAvatar == null)
		{
			_playerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		if( _playerData != null )
		{
            _playerAvatar.SetUp( PlayerAvatarAnimationData.Create<PlayerLargeData>( _playerData, PlayerAvatarAnimationData.CostumeType.Normal ), null );
		}

        if (_cutieAvatar == null)
		{
            _cutieAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<CutieAvatarAnimation>();
		}
        // The cutie is set up only when player data exists.
        if (_playerData != null && _cutieAvatar != null)
		{
            CutieAvatarAnimationData cutieAvatarData = null;
            // During the first tutorial the cutie comes from master data with a fixed id instead
            // of the user's current cutie.
            if ( MyUserData.Instance.IsInFirstTutorial() )
            {
                CutieData cutieData = MasterDataManager.GetCutie( 201 );
                cutieAvatarData = cutieData.avatarAnimationData;
            }
            else
            {
                cutieAvatarData = MyUserData.Instance.GetCurrentCutieData().avatarAnimationData;
            }
                                                          
            _cutieAvatar.SetUp( cutieAvatarData, null );
		}
	}

	public override void StartScene ()
	{
		base.StartScene();

		StartResultAnimation();
	}

	private void StartResultAnimation()
	{
		resultPanel.gameObject.SetActive(true);
		resultPanel.Show( null, new PracticeResultPanel.OnAnimationComplete(ResultComplete) );
	}

	/// <summary>
	/// The gift callback finishes the scene directly only when there is no rank-up. With a rank-up,
	/// OnResultSceneComplete is delayed until OnRankupCompleted. With no gifts, the callback runs
	/// before OpenGiftPopup returns. The OK button is enabled right away, without waiting for the
	/// dialog to close.
	/// </summary>
	private void ResultComplete()
	{
		OpenGiftPopup(() =>
		{
			PracticeService service = PracticeServiceGenerated.New();
			PracticeState state = service.GetState();
			if( !state.isRankup )
			{
				OnResultSceneComplete();
			}
		});

		this.okButton.IsEnabled	= true;

		if ( MyUserData.Instance.IsInFirstTutorial() )
		{
			TutorialManager.Instance.ChangeLayer( okButton.gameObject, false );
		}
	}

	private void OkResultClick()
	{
		RequestFriend (delegate
		{
			this.NextScene();
		});
	}

	/// <summary>
	/// onComplete runs when there is no partner or requests are not allowed, when the window is
	/// declined, and after the success dialog or an ApplicationDecide error dialog closes. Other
	/// failures go to HandleError and onComplete is not called.
	/// </summary>
	private void RequestFriend(OnComplete onComplete)
	{
		PracticeService service = PracticeServiceGenerated.New();
		PracticeState state = service.GetState();
		if ( state.pairTrainingPlayer != null && state.canRequestFriend )
		{
			string title = Localization.instance.Get("team_mate_request_friend_title");
			string message = Localization.instance.Get("team_mate_request_friend_description");
			
			FriendRequestWindow.Open 
			(
				title,
				message,
				state.pairTrainingPlayer,
				() =>
				{
					FriendServiceGenerated.New().Request(
						state.pairTrainingPlayer.userId,
						delegate
						{
							OnRequestFriendSuccess(onComplete);
						},
						delegate(Metadata meta)
						{
							OnRequestFriendFailure(onComplete, meta);
						}
					);
				},
				() =>
				{
					onComplete();
				}
			);
		}
		else
		{
			onComplete();
		}
	}

	private void OnRequestFriendSuccess(OnComplete onComplete)
	{
		string title = Localization.instance.Get( "team_mate_request_success_title" );
		string message = Localization.instance.Get( "team_mate_request_success_message" );
		Button.ButtonParams okParam = new Button.ButtonParams( Button.CommonButtonSpriteName.Ok );
		DialogWindow.Open(title, message, okParam, null, ( ) => 
		{ 
			onComplete(); 
		});
	}

	private void OnRequestFriendFailure( OnComplete onComplete, Metadata meta )
	{
		// Only errors marked ApplicationDecide get a local dialog that shows the server's message
		// text.
		if( meta != null && meta.error != null &&
		   	meta.error.actionType == ErrorData.ActionType.ApplicationDecide )
		{
			string title = Localization.instance.Get( "error_title" );
			string message = meta.message;
			Button.ButtonParams okParam = new Button.ButtonParams( Button.CommonButtonSpriteName.Ok );
			DialogWindow.Open(title, message, okParam, null, ( ) => 
			{ 
				onComplete(); 
			});
		}
		else
		{
			SystemMessageManager.Instance.HandleError( meta );
		}
	}

	/// <summary>
	/// On a rank-up the old and new ranks are read before the panel hides. They reach the rank-up
	/// panel through the coroutine's params array.
	/// </summary>
	private void NextScene()
	{
		PracticeService service = PracticeServiceGenerated.New();
		PracticeState state = service.GetState();

		if ( state.isRankup )
		{
			int oldRank = state.player.rank;
			int newRank = state.afterPlayer.rank;

			resultPanel.Hide( delegate {
				// 結果報酬画面のアバターをHIDEスコープ中にpoolingしないようにアバターを避難。
				_playerAvatar.transform.parent = this.transform;
				// The avatar is moved under the scene root and placed far off-screen, so it stays
				// alive but out of view until the rank-up panel takes it.
				_playerAvatar.transform.localPosition = new Vector3(1000f, -1000f, 0f);
				resultPanel.gameObject.SetActive(false);
			StartCoroutine( CoDelayShowRankUp(oldRank, newRank) );
			});
		}
		else
		{
			StartTransitionToPracticeList();
		}
	}

	/// <summary>
	/// Builds the text placed into {0} of the gift message. For example, a coin gift plus an item
	/// gives coin text, then "and" text, then item text. Items alone give only the item text. A
	/// null or empty list skips the dialog and runs the callback at once.
	/// </summary>
	private void OpenGiftPopup(OnComplete onComplete)
	{
		_onGiftPopupComplete = onComplete;

		//コインとその他アイテムの表示分けをする
		PracticeService service = PracticeServiceGenerated.New();
		PracticeState practiceState = service.GetState();
		
		if( practiceState.overflowUserGifts == null || practiceState.overflowUserGifts.Count <= 0)
		{
			OnGiftPopupComplete();
			return;
		}
		
		bool hasCoin		= false;
		bool hasOtherItem	= false;
		foreach( UserGiftLargeData userGift in practiceState.overflowUserGifts )
		{
			if( userGift.productType == ProductType.Coin )
			{
				hasCoin = true;
			}
			else
			{
				hasOtherItem = true;
			}
			
			// Stops scanning once both kinds have been found, since later gifts cannot change the
			// result.
			if( hasCoin && hasOtherItem )
			{
				break;
			}
		}

		string itemInfo = string.Empty;
		if( hasCoin )
		{
			itemInfo = Localization.instance.Get( "practice_result_gift_coin" );
		}

		if( hasOtherItem )
		{
			if( hasCoin )
			{
				itemInfo += Localization.instance.Get( "practice_result_gift_and" );
			}

			string otherItem = Localization.instance.Get( "practice_result_gift_item" );
			itemInfo += otherItem;
		}		

		string title = Localization.instance.Get( "practice_result_gift_title" );
		string message = Localization.instance.Get( "practice_result_gift_message" );
		message = string.Format( message, itemInfo );
		Button.ButtonParams okParam = new Button.ButtonParams( Button.CommonButtonSpriteName.Ok );
		DialogWindow.Open(title, message, okParam, null, OnGiftPopupComplete);
	}

	private void OnGiftPopupComplete()
	{
		if( _onGiftPopupComplete != null )
		{
			_onGiftPopupComplete();
			_onGiftPopupComplete = null;
		}
	}

	/// <summary>
	/// Waits a short fixed delay after the result panel hides, then gives the rank-up panel the
	/// before and after player data and the moved avatar.
	/// </summary>
	private IEnumerator CoDelayShowRankUp(params object[] infos)
	{
		yield return new WaitForSeconds(0.15f);
		PracticeService service = PracticeServiceGenerated.New();
		PracticeState state = service.GetState();
		rankupPanel.Setup(state.player, state.afterPlayer, _playerAvatar);
		beforeRank = state.player.rank;
		afterRank = state.afterPlayer.rank;
		_playerId = (int) state.player.id;
		rankupPanel.Play( new BaseGameAnimation.OnBaseGameAnimationComplete( OnRankupCompleted ), infos);
	}

	/// <summary>
	/// In the first tutorial, a story plays and then the scene goes to TownScene through
	/// StartTransitionInternal, which releases the avatars. Otherwise the normal completion path
	/// runs.
	/// </summary>
	private void OnRankupCompleted()
	{
		if (MyUserData.Instance.IsInFirstTutorial()) 
		{
			TutorialServiceGenerated service = TutorialServiceGenerated.New();
			FirstTutorialState state = service.GetFirstTutorialState();
			StoryData storyData = state.storyInfo.practiceResult;

			TalkBase.TalkCompleteDelegate completeCb = delegate {
				StartTransitionInternal(typeof(TownScene));
			};
			
			Button.ButtonParamsForLabelText closeButtonParam = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_practice_result"));
			TalkLargeScene.Open(storyData, completeCb, null, TalkSceneBase.CloseType.Auto, true, closeButtonParam);
		}
		else
		{
			OnResultSceneComplete();
		}
	}

	/// <summary>
	/// Does nothing during the first tutorial, where OnRankupCompleted handles the exit. The
	/// rank-up explanation is shown once, and closing it leads to the practice list.
	/// </summary>
	private void OnRankupOkClick()
	{
		if ( MyUserData.Instance.IsInFirstTutorial() )
		{
			return;
		}

		TutorialManager.Explanation explanation = TutorialManager.Explanation.Rankup;
		bool hasRead = TutorialManager.Instance.HasReadExplanation( explanation );
		if( !hasRead )
		{
			ExplanationBoardScene.SceneParam explanationParam = new ExplanationBoardScene.SceneParam( explanation, StartTransitionToPracticeList, 0.1f );
			ExplanationBoardScene.Open( explanationParam );
		}
		else 
		{
			StartTransitionToPracticeList();
		}

		// Only 1 or 2 is ever stored under this key in this class, so the ad count check runs
		// while the key is unset or 1. Storing 2 stops later checks.
		int rRateRank = StickyPlayerPrefs.GetInt("ns_rating_five", 0);
		if (rRateRank < 2)
		{
			AdServiceGenerated.New().AdCount (8, OnSuccessCheckCount, delegate(Metadata meta) 
			{
				DialogWindow.Open( 
					Localization.instance.Get("reward_fail_title"), 
					Localization.instance.Get("reward_count_error"));
			});
		}
	}

	/// <summary>
	/// In the ExtensionConvert tutorial phase, the practice state is finished before the extension
	/// tutorial data is requested. StartExtensionTutorial runs when that request succeeds.
	/// </summary>
	private void OnResultSceneComplete()
	{
		if ( MyUserData.Instance.IsInTutorialPhase( TutorialPhaseLargeData.PhaseClass.ExtensionConvert ) )
		{
			CompletePracticeState();

			TutorialServiceGenerated.New().TutorialExtensionJson( StartExtensionTutorial, SystemMessageManager.Instance.HandleError );
		}
		else
		{
			PlayCompleteStory();
		}
	}

	/// <summary>
	/// With no result story, nothing is opened and the scene stays where it is.
	/// </summary>
	private void PlayCompleteStory()
	{
		PracticeService serviceGenerated = PracticeServiceGenerated.New();
		PracticeState state = serviceGenerated.GetState();

		if ( state.resultStory != null )
		{
			TalkScene.Open( state.resultStory, null, TalkBase.CompleteType.Tap, null, TalkSceneBase.CloseType.Auto, null, true );
		}
	}

	/// <summary>
	/// Mirrors the visible control. It presses OK only when OK is both visible and enabled;
	/// otherwise, if the rank-up panel is visible, it acts as the rank-up OK.
	/// </summary>
	public override void OnAndroidBackButton()
	{
		if( okButton.gameObject.activeInHierarchy )
		{
			if( okButton.IsEnabled )
			{
				OkResultClick();
			}
		}
		else if( rankupPanel.gameObject.activeInHierarchy )
		{
			OnRankupOkClick();
		}

		return;
	}

	/// <summary>
	/// Replaces player with the post-result player data, then clears the practice service.
	/// </summary>
	private void CompletePracticeState()
	{
		PracticeService service = PracticeServiceGenerated.New();
		PracticeState state = service.GetState();

		//messageBoxの処理とかがあるのではげる可能性無きにしも非ずなのでnewする
		state.player = state.afterPlayer;

		PracticeServiceGenerated.New().SafeClear();
	}

	/// <summary>
	/// The area type is read before CompletePracticeState clears the service.
	/// </summary>
	private void StartTransitionToPracticeList()
	{
		PracticeService service = PracticeServiceGenerated.New();
		PracticeState state = service.GetState();

		PracticeListScene.SceneParam param = new PracticeListScene.SceneParam();
		param.isResetList = true;

		if(state.area != null)
		{
			// 次のSceneにAreaを引き渡すのは共通処理の場所でやる
			param.areaType = state.area.type;
		}

		CompletePracticeState();

		StartTransitionInternal(typeof(PracticeSelectScene), param );
	}

	private void StartTransitionInternal(System.Type nextScene, object sceneParam = null)
	{
		// 特に描画絡みのハードウェアリソースを途中で適切に解放しておかないとクラッシュしてしまうので
		// StartTransitionのここで行うのが良い
		if (_cutieAvatar != null)
		{
			_cutieAvatar.Release();
			Singleton<PoolingManager>.Instance.ReleasePoolingObject<CutieAvatarAnimation>(_cutieAvatar);
		}
		if (_playerAvatar != null)
		{
			_playerAvatar.Release();
			Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatar);
		}

		StartTransition(nextScene, true, sceneParam);
	}

	/// <summary>
	/// Plays the extension tutorial story and goes to TownScene when it ends.
	/// </summary>
	private void StartExtensionTutorial()
	{
		ExtensionTutorialState state = TutorialServiceGenerated.New().GetExtensionTutorialState();
		StoryData storyData = state.storyInfo.gameItemExperienceMaxAfter;
		TalkBase.TalkCompleteDelegate completeCb = delegate {
			StartTransition( typeof(TownScene) );
		};
		
		Button.ButtonParamsForLabelText closeButtonParam = 
			new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_game_item_experience_max_after"));
		
		TalkLargeScene.Open(storyData, completeCb, null, TalkSceneBase.CloseType.Auto, true, closeButtonParam);
	}

	/// <summary>
	/// If the list has more than one player and some other player (id not equal to _playerId)
	/// already has a rank of at least checkRank, only the preference is stored. Otherwise, unless
	/// isAppleGuard is set, the rating prompt opens. Either way, a checkRank of 5 stores 1 and 10
	/// stores 2.
	/// </summary>
	private void CheckRankRating(List<PlayerLargeData> players, int checkRank)
	{
		if (players.Count > 1) {
			for (int i = 0; i < players.Count; i++) {
				if (players[i].rank >= checkRank && (int)players[i].id != _playerId) {
					if (checkRank == 5) {
						StickyPlayerPrefs.SetInt("ns_rating_five", 1);
					} else {
						StickyPlayerPrefs.SetInt("ns_rating_five", 2);
					}
					return;
				}
			}
		}
        
		if (!ApplicationLogic.Instance.isAppleGuard) {
			string uid = GalleTec.API.GetUserInfo ().uid.ToString();
			// "_"[0] is the char '_'. The last segment of the uid is used, so "12_345" passes
			// "345".
			string[] uids = uid.Split ("_" [0]);
			GalleTec.API.NewStarRating (1, "0", uids[uids.Length - 1], OnNewRatingCallback);
			if (checkRank == 5) {
				StickyPlayerPrefs.SetInt("ns_rating_five", 1);
			} else {
				StickyPlayerPrefs.SetInt("ns_rating_five", 2);
			}
		}
	}

	/// <summary>
	/// On status 1, this stores "RatingEventLog" as 1 the first time only. Every other result is
	/// just logged.
	/// </summary>
	private void OnRatingCallback(bool isSuccess, object userData) {
		if ( isSuccess ) {
			GalleTec.API.StarRatingInfo starRatingInfo = GalleTec.API.GetStarRatingInfo();
			GalleTec.Utilities.DebugLog ("StarRating status :" + starRatingInfo.status);
			if ( starRatingInfo.status == 1 ) {
				GalleTec.Utilities.DebugLog ("StarRating success");	
				if (StickyPlayerPrefs.GetInt("RatingEventLog", 0 ) == 0 ){
					StickyPlayerPrefs.SetInt("RatingEventLog", 1 );	
				}
			} else {
				GalleTec.Utilities.DebugLog ("StarRating fail");
			}
		} else {
			GalleTec.Utilities.DebugLog ("StarRating fail");
		}
	}

	/// <summary>
	/// On status 1, a reward is requested with the same ad id used by AdCount. Any other status
	/// shows a tip dialog. A failed call is only logged.
	/// </summary>
	private void OnNewRatingCallback(bool isSuccess, object userData) {
		if ( isSuccess ) {
			GalleTec.API.NewStarRatingInfo starRatingInfo = GalleTec.API.GetNewStarRatingInfo();
			GalleTec.Utilities.DebugLog ("Status :" + starRatingInfo.status + ", Selection :" + starRatingInfo.selection + ", Message :" + starRatingInfo.message);
			if ( starRatingInfo.status == 1 ) {
				AdServiceGenerated.New().SendReward (8, this.OnSuccessSendReward, delegate(Metadata meta) 
				{
				    DialogWindow.Open( 
						Localization.instance.Get("reward_fail_title"), 
						Localization.instance.Get("reward_fail_message"));
				});
			} else {
				DialogWindow.Open( Localization.instance.Get("tip_title"), Localization.instance.Get("star_rating_fail"));
			}
		} else {
			GalleTec.Utilities.DebugLog ("New StarRating fail");
		}
	}

	/// <summary>
	/// Shows the server's reward message as it is. The remaining count is not used.
	/// </summary>
	private void OnSuccessSendReward( string message, int todayRemainingTimes )
	{
		DialogWindow.Open( Localization.instance.Get("tip_title"), message);
	}

	/// <summary>
	/// For example, ranks 3 to 6 with views left check rank 5. Ranks 7 to 10 store 1 and then check
	/// rank 10, which stores 2. Ranks that start at 10 or above, or no views left, store 2 at once.
	/// Ranks that stay under 5 store nothing.
	/// </summary>
	void OnSuccessCheckCount(int todayTotalTimes, int todayRemainingTimes)
	{		
		if (todayRemainingTimes > 0) {
			if (beforeRank < 5) {
				if (afterRank >= 5) {
					CheckRankRating(MyUserData.Instance.players, 5 );
				}
			} else if ( beforeRank >= 5 && beforeRank < 10 ) {
				StickyPlayerPrefs.SetInt("ns_rating_five", 1);
				if (afterRank >= 10) {
					CheckRankRating(MyUserData.Instance.players, 10 );
				}
			} else {
				StickyPlayerPrefs.SetInt("ns_rating_five", 2);
			}
		} else {
			StickyPlayerPrefs.SetInt("ns_rating_five", 2);
		}
	}
}
