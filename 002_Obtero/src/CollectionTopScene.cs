using UnityEngine;
using System;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;

public class CollectionTopScene : SceneRoot
{
	[SerializeField]
	private Button _myCollectionButton;
	[SerializeField]
	private GameObject _notificationRoot;
	[SerializeField]
	private CharacterSerifScene.Param _characterSerifParam;
	[SerializeField]
	private BarWithTitle.Param _barWithTitleParam;
	
	private CharacterSerifScene _characterSerif;
	public Action onGlobalBack;
	
	public override void Awake ()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake ();
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_collection_top");
	}
	
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	
	public override void InitAsync (Action onComplete)
	{
		if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial()) {
			TutorialManager.Instance.ChangeCameraLayer();
			CharacterStoryMaker maker = new CharacterStoryMaker (120, CharacterType.Npc, CharacterStanding.Left);
			maker.AddSerif(Localization.instance.Get ("tut_serif_collection_wellcome_1"), CharacterExpression.Normal);
			maker.AddSerif(Localization.instance.Get ("tut_serif_collection_wellcome_2"), CharacterExpression.Normal);
			maker.AddSerif(Localization.instance.Get ("tut_serif_collection_wellcome_3"), CharacterExpression.Normal);
			var story = maker.GetStoryData ();
			TalkBase.TalkCompleteDelegate onCompleteTalk = () => {			
				var tutorialManager = TutorialManager.Instance;
				tutorialManager.spotlight.Show(this._myCollectionButton.transform, 
				onComplete: () => tutorialManager.ChangeLayer(this._myCollectionButton.gameObject, false),
				delay: 0.3f, sizeRate: 1.2f);
			};
			// The talk opens before the checkpoint request and does not wait for it.
			TalkLargeScene.Open (story, onCompleteTalk);
			
			// Init finishes whether or not the checkpoint call succeeds; on failure the error is
			// also reported.
			TutorialServiceGenerated.New ().PassCheckPoint (TutorialService.CheckPoint.Collection,
		        () => {
				    base.InitAsync (onComplete);
			    },
			    (Metadata metadata) => {
					base.InitAsync (onComplete); 
					SystemMessageManager.Instance.HandleError (metadata);
				}
	        );
			return;
		}
		base.InitAsync (onComplete);
	}
	
	public override void StartScene ()
	{
		base.StartScene ();		
		var hasUnreadWishlist = MyUserData.Instance.isExistUnreadCollectionWishlist;
		this._notificationRoot.SetActive (hasUnreadWishlist);
		
		// This resets back to the default behaviour each time the scene starts, replacing any
		// handler CollectionMyItemScene installed.
		onGlobalBack = () => {
			BackScene ();
		};
		this._characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene> ();
		this._characterSerif.Setup (this._characterSerifParam, this._barWithTitleParam);
		if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial()) {
		} else {
			// Random.Range with int bounds excludes the maximum, so the suffix is 1 or 2.
			var category = "collection_top_serif_"+UnityEngine.Random.Range (1, 3);
			var message = Localization.instance.Get(category);
			this._characterSerif.Appear (message);
		}
	}

	private void ShowMyCollection ()
	{
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			TutorialManager.Instance.spotlight.Hide ();
		}
		this.SlideToScene<CollectionMyItemScene> (SlideObject.SlideDirection.Left);
	}
	
	private void ShowFriendWishList ()
	{
		SceneManager.Instance.ChangeScene<CollectionFriendWishlistScene>();
	}

	private void ShowMedalExchange ()
	{
		this.SlideToScene<CollectionMedalExchangeScene> (SlideObject.SlideDirection.Left);
	}
	
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	
	public override CommonScene.NaviTab GetNaviTab()
	{	
		return CommonScene.NaviTab.Town;
	}
	
	/// <summary>
	/// A null handler makes global back do nothing.
	/// </summary>
	public override void OnGlobalNaviBack()
	{
		if (onGlobalBack != null) {
			onGlobalBack();
		}
	}	
	
	public void SetGlobalNaviBackButton(bool active)
	{
		CommonScene.Instance.SetBackButtonActive(active);
	}
	
	protected override SceneRoot.FooterParam GetFooterParam ()
	{
		return new SceneRoot.FooterParam (CommonScene.FooterType.Empty);
	}
}
