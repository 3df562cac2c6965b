/**
 * 各UIオブジェクトの初期化と実行時に付加するスクリプトクラスです。
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Service;

/// <summary>
/// Attaches runtime behaviour to UI objects from marker components placed on them. It scans a
/// GameObject's children, inactive ones included, for ButtonSetting, AlignObjectSetting and
/// ComponentSetting markers and adds the components each one describes. A ButtonSetting becomes a
/// Button whose click delegate depends on its scene type: adding or changing a scene, destroying a
/// scene after an optional pop-down animation, confirming and then sending OpenLink, sending
/// ConnectZenvono, or updating external mission progress and then changing scene. A
/// ComponentSetting is dispatched by its componentName string to an Add method that reads its
/// key/value paramList, and unknown names attach nothing. The static onPreChangeScene event lets
/// other code run just before a Change-type transition.
/// </summary>
public static class ComponentSetupper {

	#region Button

	//ボタンのコンポーネントをセットアップします
	public static void FindAndSetupButtonInChildren( GameObject target, GameObject buttonMessageTarget = null )
	{
		// Passing true includes inactive children, so buttons under hidden panels are configured
		// too.
		var btns = target.GetComponentsInChildren< ButtonSetting >( true );
		if( btns == null ) return;

		foreach( var buttonSetting in btns )
		{
			// A Button already on the object is reused and configured through SetUp instead of
			// adding a second one.
			var button = buttonSetting.gameObject.GetComponent< Button >();
			if( button == null ) button = buttonSetting.gameObject.AddComponent< Button >();

			AddButtonEffect( buttonSetting.gameObject );

			// Only the sound id is always set; onClicked is assigned just for the scene types in
			// the switch, so a None setting produces a button that only plays its sound.
			var params1 = new Button.ButtonParams();
			params1.playSound = buttonSetting.seId;
			switch( buttonSetting.changeSceneType )
			{
				case ButtonSetting.ChangeSceneType.Add:
				case ButtonSetting.ChangeSceneType.Change:
					// Add and Change share one delegate, and OnTapChangeScene tells them apart by
					// reading setting.changeSceneType when the tap happens.
					params1.onClicked = CreateButtonAction( buttonSetting );
					break;
				case ButtonSetting.ChangeSceneType.Remove:
					params1.onClicked = CreateRemoveButtonAction( buttonSetting );
					break;
				case ButtonSetting.ChangeSceneType.Link:
					params1.onClicked = CreateLinkButtonAction( buttonSetting );
					break;
				case ButtonSetting.ChangeSceneType.MynetConnect:
					params1.onClicked = CreateZenvonoConnectButtonAction( buttonSetting );
					break;
				case ButtonSetting.ChangeSceneType.MynetMission:
					params1.onClicked = CreateZenvonoMissionButtonAction( buttonSetting );
					break;
			}
			button.SetUp( params1 );

			// The message target is only replaced when the setting asks for it and a target is
			// passed; otherwise the UIButtonMessage keeps its serialized target, which the Remove,
			// Link and ZenvonoConnect actions send to.
			if( buttonSetting.isSetMessageTarget && buttonMessageTarget != null ){
				var bm = buttonSetting.gameObject.GetComponent< UIButtonMessage >();
				if( bm != null ){
					bm.target = buttonMessageTarget;
				}
			}

			button.resetOnFormat = false;
		}
	}

	/**
	 * ボタンにエフェクトスクリプトをアタッチします
	 */
	static void AddButtonEffect( GameObject button )
	{
		// With no ButtonEffectSetting on the object the Normal effect is used, so a plain button
		// gets ButtonEffect.
		var buttonEffectSetting = button.GetComponent< ButtonEffectSetting >();
		var type = ButtonEffectSetting.EffectType.Normal;
		if( buttonEffectSetting != null )
		{
			type = buttonEffectSetting.effectType;
		}

		// An effect type not listed here adds no effect component.
		switch( type )
		{
			case ButtonEffectSetting.EffectType.Normal :
				button.AddComponent< ButtonEffect >();
				break;
			case ButtonEffectSetting.EffectType.MyPage :
				button.AddComponent< MyPageButtonObjectTapEffect >();
				break;
			case ButtonEffectSetting.EffectType.Town :
				button.AddComponent< TownButtonObjectTapEffect >();
				break;
		}
	}

	/**
	 * ボタンパラメータ等から動作アクションのdelegateを作って返します
	 */
	static System.Action CreateButtonAction( ButtonSetting setting )
	{
		// The delegate captures the setting object, not copies of its fields, so scene type, name
		// and param are read at tap time.
		return () => {
			// A non-empty replacement is written back into setting.param, so each later tap runs
			// Replace on the already replaced text; a null or empty result keeps the old param.
			string replaced = SourceReplacer.GetInstance().Replace( setting.param );
			if( !string.IsNullOrEmpty( replaced ))
			{
				setting.param = replaced;
			}
			OnTapChangeScene( setting.changeSceneType, setting.changeSceneName, setting.paramType, setting.param );
		} ;
	}

	/**
	 * ボタンパラメータ等から動作アクション(閉じるアクション)のdelegateを作って返します
	 */
	static System.Action CreateRemoveButtonAction( ButtonSetting setting )
	{
		// Which scene object gets the close animation comes from the button's UIButtonMessage
		// target; see OnTapRemoveScene.
		return () => {
			OnTapRemoveScene( setting.gameObject, setting.changeSceneName );
		} ;
	}

	/**
	 * ボタンパラメータ等から動作アクション(ブラウザ)のdelegateを作って返します
	 */
	static System.Action CreateLinkButtonAction( ButtonSetting setting )
	{
		return () => {
			// The param is replaced before the dialog opens, so the Yes action below sends the
			// replaced value.
			string replaced = SourceReplacer.GetInstance().Replace( setting.param );
			if( !string.IsNullOrEmpty( replaced ))
			{
				setting.param = replaced;
			}

			//確認ダイアログを表示（第2引数に指定したアクションは、okの時のみ実行される）
			DialogWindow.Open(
				Localization.instance.Get("confirm" ),					//タイトル
				Localization.instance.Get("transition_to_out_of_app_confirm_message" ),						//メッセージ
				new Button.ButtonParams(
					Button.CommonButtonSpriteName.No,			//ボタン画像
					null,												//クリックした時のイベント
					SeId.Cancel ),										//クリックした時のサウンド
				new Button.ButtonParams(
						Button.CommonButtonSpriteName.Yes,			//ボタン画像
						()=> {
							// Runs only from the Yes button; the No button carries a null click
							// action and only plays the Cancel sound.
							OnTapLink( setting.gameObject, setting.param);
						},
						SeId.None ),
				null,
				true,
				null,
				SpriteNameUtil.ColorType.Default
			);
		} ;
	}

	/**
	 * ボタンパラメータ等から動作アクション(マイネット)のdelegateを作って返します
	 */
	static System.Action CreateZenvonoConnectButtonAction( ButtonSetting setting )
	{
		return () => {
			// Same in-place param replacement as CreateButtonAction, done before the message is
			// sent.
			string replaced = SourceReplacer.GetInstance().Replace( setting.param );
			if( !string.IsNullOrEmpty( replaced ))
			{
				setting.param = replaced;
			}

			// This only sends ConnectZenvono to the button's UIButtonMessage target; without that
			// component or target the tap does nothing.
			OnTapZenvono( setting.gameObject, setting.param);
		} ;
	}

	/// <summary>
	/// Uses Unity's SendMessage with its default options, so a target that has no ConnectZenvono
	/// method logs an error instead of failing silently.
	/// </summary>
	static void OnTapZenvono( GameObject gameObject, string paramStr )
	{
		var btnMessage = gameObject.GetComponent<UIButtonMessage>();
		if( btnMessage == null ) return;
		var target = btnMessage.target;
		if( target == null ) return;
		target.SendMessage( "ConnectZenvono", paramStr );
	}

	/**
	 * ボタンのパラメータから、外部ミッションの進捗を更新して画面遷移させる。
	 */
	static System.Action CreateZenvonoMissionButtonAction( ButtonSetting setting )
	{
		return () => {
			// The event id is taken from state at tap time, so the mission update goes to the last
			// shown event, not to one stored on the button.
			int eventId = EventServiceGenerated.New().GetState().lastShowEventId;

			// The scene change happens only in the success callback and only when changeSceneName
			// is set; a failure goes to HandleError and no transition occurs.
			EventServiceGenerated.New().UpdateExternalMissionProgress( eventId,
				() => {
					if( !string.IsNullOrEmpty( setting.changeSceneName ))
					{
						string replaced = SourceReplacer.GetInstance().Replace( setting.param );
						if( !string.IsNullOrEmpty( replaced ))
						{
							setting.param = replaced;
						}
						// The type is forced to Change whatever the setting's own type is, so
						// onPreChangeScene and the same-scene handling apply here too.
						OnTapChangeScene( ButtonSetting.ChangeSceneType.Change, setting.changeSceneName, setting.paramType, setting.param );
					}
				},
				( meta ) => {
					SystemMessageManager.Instance.HandleError( meta );
				}
			);
		} ;
	}

	/// <summary>
	/// Only forwards the already replaced param to the target's OpenLink method; what opening the
	/// link means is left to that receiver.
	/// </summary>
	static void OnTapLink( GameObject gameObject, string paramStr )
	{
		var btnMessage = gameObject.GetComponent< UIButtonMessage >();
		if( btnMessage == null ) return;
		var target = btnMessage.target;
		if( target == null ) return;
		target.SendMessage( "OpenLink", paramStr );
	}

	/// <summary>
	/// Returns early without destroying anything when the button has no UIButtonMessage or that
	/// component has no target.
	/// </summary>
	static void OnTapRemoveScene( GameObject gameObject, string sceneName )
	{
		var btnMessage = gameObject.GetComponent< UIButtonMessage >();
		if( btnMessage == null ) return;
		var target = btnMessage.target;
		if( target == null ) return;

		// For example, a button with an empty changeSceneName closes the scene named
		// "AssetBundlePopupWindow".
		sceneName = string.IsNullOrEmpty( sceneName ) ? "AssetBundlePopupWindow" : sceneName;
		var scene = SceneManager.Instance.GetScene( sceneName );

		//close animation in root
		var sceneRoot = target.GetComponent< WindowSceneRoot >();
		if( sceneRoot != null )
		{
			// Destruction waits for the pop-down completion callback, so the scene stays alive for
			// the animation; without a WindowSceneRoot it is destroyed at once.
			sceneRoot.popObject.PopDown( () => {
				SceneManager.Instance.DestroyScene( scene.GetType() );
			} );
		}
		else
		{
			SceneManager.Instance.DestroyScene( scene.GetType() );
		}
	}

	public delegate void PreChangeScene();
	/// <summary>
	/// Raised only for Change transitions, never for Add; being static, it holds its subscribers
	/// until they unsubscribe.
	/// </summary>
	public static event PreChangeScene onPreChangeScene;

	static void OnTapChangeScene( ButtonSetting.ChangeSceneType changeSceneType,
	                              string sceneName,
	                              ButtonSetting.ChangeSceneParamType paramType, string paramStr )
	{
		// None returns before any parsing or event dispatch.
		if( changeSceneType == ButtonSetting.ChangeSceneType.None ) return;

		object param = null;
		// A null or empty param string reaches the scene manager as null. Str passes the text
		// unchanged, IntNumber boxes the parsed int (for example "12" becomes 12), and other param
		// types leave null; int.Parse throws on non-numeric text.
		if( !string.IsNullOrEmpty( paramStr ))
		{
			switch( paramType )
			{
				case ButtonSetting.ChangeSceneParamType.Str:
					param = paramStr;
					break;
				case ButtonSetting.ChangeSceneParamType.IntNumber:
					param = int.Parse(paramStr);
					break;
			}
		}

		switch( changeSceneType )
		{
			case ButtonSetting.ChangeSceneType.Add :
				// Add does not raise onPreChangeScene and never goes through the same-scene reload
				// path.
				SceneManager.Instance.AddScene( sceneName, null, param );
				break;
			case ButtonSetting.ChangeSceneType.Change :
				// Subscribers run before the GachaGoldScene remap and the same-scene check, so
				// they also run for reloads of the current scene.
				if( onPreChangeScene != null ) onPreChangeScene();

				// GachaGoldSceneへの遷移は、ガチャトップへ遷移させる
				if( sceneName == "GachaGoldScene" )
				{
					sceneName = "GachaTopScene";
				}

				// 現在シーンと遷移先が同じ場合、エラーが発生しゲームに復帰できなくなるので
				// 遷移時間短縮ローディングで同じシーンへ遷移させる
				if( SceneManager.Instance.currentMainScene.ToString() == sceneName )
				{
					LoadingManager.Instance.DisplayShortTransitionLoading();
					var loadingParam = new LoadingSceneParam(SceneManager.GetSceneType(sceneName), param, true);
					// The short transition loading overlay shown above is hidden again only when
					// the scene change reports it has finished.
					loadingParam.onChangeSceneFinished = LoadingManager.Instance.HideShortTransitionLoading;
					SceneManager.Instance.ChangeScene<LoadingScene>( loadingParam, false );
				}
				else
				{
					SceneManager.Instance.ChangeScene( sceneName, param );
				}
				break;
		}
	}

	#endregion Button

	#region AlignObject

	/**
	 * AlignObjectコンポーネントをアタッチします
	 */
	public static void FindAndSetupAlignObjectInChildren( GameObject target )
	{
		// Inactive children are included here as well.
		var alignObjects = target.GetComponentsInChildren< AlignObjectSetting >( true );
		if( alignObjects == null ) return;

		foreach( var o in alignObjects )
		{
			// A new AlignObject is added on every call; all values are copied from the setting at
			// this moment.
			var alignObject = o.gameObject.AddComponent< AlignObject >();
			// The setting's freeze x and y flags are packed into an AlignObject.Freeze.
			alignObject.SetParams( o.target, o.offset, new AlignObject.Freeze( o.freeze.x, o.freeze.y ), o.pivot, o.auto, o.runOnlyOnce );
		}
	}

	#endregion AlignObject

	#region ComponentSetting

	/**
	 * ComponentSettingコンポーネントのパラメータから必要なスクリプトコンポーネントをアタッチします
	 */
	public static void FindAndAddComponentInChildren( GameObject target )
	{
		// Inactive children are included, so settings under hidden objects are processed on the
		// same pass.
		var components = target.GetComponentsInChildren<ComponentSetting>( true );
		if( components == null ) return;

		foreach( ComponentSetting c in components )
		{
			// Matching is exact and case-sensitive; a name not listed leaves the setting without
			// any added component.
			switch(c.componentName)
			{
				case "PopObject" :
					AddPopObject( c );
					break;
				case "ActiveChangeReceiver" :
					AddActiveChangeReceiver( c );
					break;
				case "EventPointIncentiveSectionProductItemIcon" :
					AddEventPointIncentiveSectionProductItemIcon( c );
					break;
				case "CopyToClipboardActionReceiver" :
					AddCopyToClipboardActionReceiver( c );
				break;
				case "CommonSerialCampaignIncentiveIcons":
					AddCommonSerialCampaignIncentiveItemIcons( c );
					break;
				case "CharacterPicture" :
					AddCharacterPicture( c );
					break;
				case "RenderQueueAdjuster" :
					AddRenderQueueAdjuster(c);
					break;
				case "RotationObject" :
					AddRotationObject(c);
					break;
				case "PageManager" :
					AddPageManager(c);
					break;
				case "PageWithTabManager" :
					AddPageWithTabManager(c);
					break;
				case "BannerContent" :
					AddBannerContent(c);
					break;
				case "TabItem" :
					AddTabItem(c);
					break;
				case "Button" :		//ボタンは連続クリック防止用
					AddButton(c);
					break;
				case "ButtonEffect" :	//フワフワエフェクト
					AddButtonEffect(c);
					break;
				case "TapEffect" :	//タップエフェクト
					AddTapEffect(c);
					break;
				case "TapSoundCharacterVoice" :	//タップ声
					AddTapSoundCharacterVoice(c);
					break;
				case "ReloadEventPage" :
					AddReloadEventPage(c);
					break;
			}
		}
	}

	static ComponentSetting.Param GetComponentSettingParam( ComponentSetting setting, string key )
	{
		// List.Find returns the first entry whose key matches, so with duplicate keys the first
		// wins, and it returns null when none matches.
		return setting.paramList.Find( (m) => ( m.key == key ) );
	}

	public static void AddPopObject( ComponentSetting setting )
	{
		// Skips disabled settings; the setting is disabled at the end, so a second pass over the
		// same hierarchy adds no second PopObject.
		if( !setting.enabled ) return;

		var popObject = setting.gameObject.AddComponent< PopObject >();

		var changeActiveParam = setting.paramList.Find( (m) => (m.key == "changeActive" ));
		if( changeActiveParam != null )
		{
			// Only the exact text "true" turns the flag on; see GetBoolValue.
			popObject.changeActive = GetBoolValue( changeActiveParam.value );
		}

		var popupOnInitParam = setting.paramList.Find( (m) => (m.key == "popupOnInit" ));
		if( popupOnInitParam != null )
		{
			popObject.popupOnInit = GetBoolValue( popupOnInitParam.value );
		}

		setting.enabled = false;
	}

	public static void AddActiveChangeReceiver( ComponentSetting setting )
	{
		if( !setting.enabled ) return;

		ActiveChangeReceiver activeChangeReceiver = setting.gameObject.AddComponent< ActiveChangeReceiver >();

		var targetParam = setting.paramList.Find( (a) => (a.key == "target" ));
		if( targetParam != null )
		{
			// Only the referenced GameObject is used; the text value of the "target" entry is
			// ignored.
			activeChangeReceiver.target = targetParam.gameObjectValue;
		}
	}

	public static void AddCommonSerialCampaignIncentiveItemIcons( ComponentSetting setting )
	{
		// The icons come from common serial campaign state; this method reads neither the
		// setting's paramList nor its enabled flag.
		var data = CommonSerialCampaignServiceGenerated.New().GetState().GetCommonSerialCampaignData();
		var incentives = data.commonSerialCampaignIncentives;

		var targetObject = setting.gameObject;

		// Four or more incentives switch to a horizontally scrolling list; three or fewer are laid
		// out as a centered static row.
		bool isScroll = incentives.Count >= 4;

		var targetPanel = targetObject.AddComponent<UIPanel>();
		targetPanel.clipping = UIDrawCall.Clipping.AlphaClip;

		var iconListTrans = targetPanel.transform;
		iconListTrans.localScale = Vector3.one;
		if( isScroll ) {
			// NGUI clipRange holds center then size; the object is moved 40 left while the clip
			// center sits 40 right in local space, so the window's center stays where an unshifted
			// one would be (-40 + 40 = 0).
			var clipRange = new Vector4(40,0,760,200);
			iconListTrans.localPosition = iconListTrans.localPosition.SetX(-40f);
			targetPanel.clipRange = clipRange;
		}else {
			var clipRange = new Vector4(0,0,756,200);
			iconListTrans.localPosition = iconListTrans.localPosition.SetX(0);
			targetPanel.clipRange = clipRange;
		}

		//90%
		var iconScale = new GameObject();
		iconScale.name = "IconScale";
		var iconScaleTrans = iconScale.transform;
		iconScaleTrans.parent = iconListTrans;
		iconScaleTrans.localPosition = Vector3.zero;
		// Icons and paddings go under this scaled child, so they render at 90% while the panel's
		// clip values stay in unscaled units.
		iconScaleTrans.localScale = new Vector3( 0.9f, 0.9f, 1f );

		var iconTable = new GameObject();
		iconTable.name = "IconTable";
		var iconTableTrans = iconTable.transform;
		iconTableTrans.parent = iconScale.transform;
		iconTableTrans.localPosition = new Vector3( -378f, 93f );
		iconTableTrans.localScale = Vector3.one;

		// Tableを水平方向にスライドする(クリップによって見切れている部分を見えるようにする)場合は
		// 手動リポジションが必要となる
		var table = iconTable.AddComponent<UITable>();
		// NGUI UITable with zero columns places every child in one row, and sorted orders children
		// by name, which the names given below rely on.
		table.columns = 0;
		table.sorted = true;

		// For two incentives the sorted order is 0_padding, 1_000_0_ItemIcon, 1_000_1_Padding,
		// 1_001_0_ItemIcon, 9_padding; the zero-padded D3 index keeps icon 010 after icon 009.
		var leadingPadding = CreatePaddingWidget( 120, 186, iconTableTrans, isScroll );
		leadingPadding.name = "0_padding";
		var trailingPadding = CreatePaddingWidget( 120, 186, iconTableTrans, isScroll );
		trailingPadding.name = "9_padding";

		//incentive item icons
		{
			if( isScroll ) {
				// The scroll view is added to the same object as the panel, whose clip range
				// bounds the drag.
				var iconUIScrollView = targetObject.AddComponent<UIScrollView>();
				iconUIScrollView.movement = UIScrollView.Movement.Horizontal;
				iconUIScrollView.dragEffect = UIScrollView.DragEffect.Momentum;
				iconUIScrollView.restrictWithinPanel = true;
				iconUIScrollView.disableDragIfFits = true;
				iconUIScrollView.smoothDragStart = true;
				iconUIScrollView.iOSDragEmulation = true;
			}

			for( var i = 0 ; i < incentives.Count; i++ ){
				var incentive = incentives[i];

				// Each icon is tappable and opens the product detail window for its own incentive.
				var itemIcon = CreateItemIcon( incentive, iconTableTrans, isButton: true, isUseDefaultAmountSetting: true );
				itemIcon.name = string.Format( "1_{0}_0_ItemIcon", i.ToString( "D3" ));
				if( isScroll ) {
					// Icons get UIDragScrollView so dragging on an icon also scrolls the list.
					itemIcon.gameObject.AddComponent< UIDragScrollView >();
				}

				// A 22-wide spacer follows every icon except the last, so n icons get n - 1
				// spacers.
				if( i != incentives.Count - 1 )
				{
					var paddingWidget = CreatePaddingWidget( 22, 186, iconTableTrans, isScroll );
					paddingWidget.name = string.Format( "1_{0}_1_Padding", i.ToString( "D3" ));
				}
			}
			// The scrolling case keeps this single layout; the static row repositions again before
			// CenterTable is added and repositioned.
			table.Reposition();
			if( !isScroll )
			{
				table.Reposition();

				var centerTable = iconTable.AddComponent<CenterTable>();
				centerTable.centerX = true;
				centerTable.centerY = false;
				centerTable.Reposition();
			}
		}
	}

	/// <summary>
	/// Creates an empty UIWidget of the given size under the parent with a reset transform and
	/// returns it so the caller can name it for sorting.
	/// </summary>
	static UIWidget CreatePaddingWidget( int width, int height, Transform parentTrans, bool isScroll )
	{
		var paddingObject = new GameObject();
		paddingObject.transform.parent = parentTrans;

		var uiWidget = paddingObject.AddComponent< UIWidget >();
		uiWidget.width = width;
		uiWidget.height = height;

		var paddingTrans = paddingObject.transform;
		paddingTrans.localPosition = Vector3.zero;
		paddingTrans.localScale = Vector3.one;
		paddingTrans.localRotation = Quaternion.Euler( Vector3.zero );

		//スクロールさせる場合は余白にコリジョンを持たせてDragScrollViewを付ける必要がある
		if( isScroll ) {
			var collider = paddingObject.AddComponent< BoxCollider >();
			// The collider matches the widget size with zero depth, for example 120 by 186 for the
			// end paddings, so drags on gaps between icons still reach the scroll view.
			collider.size = new Vector3( (float)width, (float)height, 0 );
			paddingObject.AddComponent< UIDragScrollView >();
		}

		return uiWidget;
	}

	/// <summary>
	/// Builds an icon under the parent from product data; with isButton it adds a collider sized to
	/// the icon's widgets and a Button that opens the product detail window.
	/// </summary>
	static ItemIcon CreateItemIcon( Obtero.Models.Data.ProductEntity productEntity, Transform parentTrans, bool isButton = true, bool isUseDefaultAmountSetting = true )
	{
		ItemIcon itemIcon;

		if( isUseDefaultAmountSetting ) {
			itemIcon = ItemIcon.CreateItemIconWithAmount();
		}else {
			itemIcon = ItemIcon.CreateItemIcon();
		}

		var itemIconTrans = itemIcon.transform;
		itemIconTrans.parent = parentTrans;
		itemIconTrans.localPosition = Vector3.zero;
		itemIconTrans.localRotation = Quaternion.Euler( Vector3.zero );
		itemIconTrans.localScale = Vector3.one;

		itemIcon.SetData( productEntity );

		if( isButton ) {
			// Bounds are computed after SetData, so the collider fits the widgets as filled in for
			// this product.
			var itemBounds = NGUIMath.CalculateRelativeWidgetBounds( itemIconTrans );
			var itemCollider = itemIcon.gameObject.AddComponent< BoxCollider >();
			itemCollider.center = itemBounds.center;
			itemCollider.size = itemBounds.size;

			// An existing Button on the icon is reused before adding a new one.
			var itemButton = itemIcon.GetComponent< Button >() ?? itemIcon.gameObject.AddComponent< Button >();
			var param = new Button.ButtonParams();
			param.playSound = (int)SeId.Button;
			param.onClicked = () => {
				ProductProcess.OpenProductDetailWindow( productEntity );
			};

			// ButtonEffect is added only when missing, so repeated setup does not stack effects.
			if( itemButton.GetComponent< ButtonEffect >() == null ) {
				itemButton.gameObject.AddComponent< ButtonEffect >();
			}

			itemButton.SetUp( param );
		}

		return itemIcon;
	}

	/**
	 * 累計P報酬表示のコンポーネントを追加して表示させる
	 */
	public static void AddEventPointIncentiveSectionProductItemIcon( ComponentSetting setting )
	{
		// Shows one reward icon picked by index from the event point incentive section products;
		// reads every option from the paramList with defaults below.
		if( !setting.enabled ) return;

		int eventId = 0;
		int pointType = 1;
		int index = 0;
		long offset = 0;
		List<int> sectionTerms = new List<int>();
		int depth = 0;
		bool button = false;

		var eventIdParam = setting.paramList.Find( (m) => (m.key == "eventId" ));
		if( eventIdParam != null )
		{
			// int.TryParse writes 0 when parsing fails, so malformed text yields 0 rather than the
			// default above; the same holds for pointType, index, offset and depth.
			int.TryParse( eventIdParam.value, out eventId );
		}

		var pointTypeParam = setting.paramList.Find( (m) => (m.key == "pointType" ));
		if( pointTypeParam != null )
		{
			int.TryParse( pointTypeParam.value, out pointType );
		}

		var indexParam = setting.paramList.Find( (m) => (m.key == "index" ));
		if( indexParam != null )
		{
			int.TryParse( indexParam.value, out index );
		}

		var offsetParam = setting.paramList.Find( (m) => (m.key == "offset" ));
		if( offsetParam != null )
		{
			long.TryParse( offsetParam.value, out offset );
		}

		var depthParam = setting.paramList.Find( (m) => (m.key == "depth" ));
		if( depthParam != null )
		{
			int.TryParse( depthParam.value, out depth );
		}

		// Every entry with the key "termNumer" is collected in list order and unparsable values
		// are dropped, for example "10", "x", "30" gives [10, 30].
		var sectionParams = setting.paramList.FindAll( (m) => (m.key == "termNumer" ));
		if( sectionParams != null && 0 < sectionParams.Count )
		{
			foreach( var p in sectionParams )
			{
				var val = 0;
				if( int.TryParse(p.value, out val))
				{
					sectionTerms.Add( val );
				}
			}
		}

		var buttonParam = setting.paramList.Find( (m) => (m.key == "button") );
		if( buttonParam != null )
		{
			button = GetBoolValue(buttonParam.value);
		}

		var productEntities = EventServiceGenerated.New().GetState().GetEventPointIncentiveSectionProducsts( eventId, pointType, offset, sectionTerms.ToArray() );

		GameObject noObject = null;
		var noObjectParam = setting.paramList.Find( (m) => (m.key == "noItem") );
		if( noObjectParam != null )
		{
			noObject = noObjectParam.gameObjectValue;
		}

		// The optional noItem object is shown when no products come back and hidden otherwise, so
		// one setting switches between the icon and the placeholder.
		if( productEntities == null || productEntities.Count == 0 ) {
			if( noObject != null ) noObject.SetActive( true );
			Debug.LogError( "無法取得報酬" );
			return;
		}else{
			if( noObject != null ) noObject.SetActive( false );
		}

		// index must lie within the returned list; the default 0 takes the first product.
		var eventPointIncentiveSectionProductLargeData = productEntities[index];

		// The amount variant is not used; with a NumberImage given under "amountNumber" that image
		// is assigned as the icon's amount display instead.
		var itemIcon = CreateItemIcon( eventPointIncentiveSectionProductLargeData, setting.gameObject.transform, button, isUseDefaultAmountSetting: false );
		itemIcon.depth = depth;

		var amountParam = setting.paramList.Find( (m) => (m.key == "amountNumber") );
		if( amountParam != null )
		{
			var numObject = amountParam.gameObjectValue;

			var numberImage = numObject.GetComponent< NumberImage >();
			if( numberImage != null ) {
				itemIcon.amountNumber = numberImage;
			}
		}
	}

	/// <summary>
	/// Adds the receiver and points the referenced button's UIButtonMessage, created if missing, at
	/// this object's CopyClipboard method.
	/// </summary>
	public static void AddCopyToClipboardActionReceiver( ComponentSetting setting )
	{
		if( !setting.enabled ) return;

		CopyToClipboardActionReceiver clipboardReceiver = setting.gameObject.AddComponent< CopyToClipboardActionReceiver >();

		var buttonParam = setting.paramList.Find( (m) => (m.key == "button") );
		if( buttonParam != null )
		{
			var button = buttonParam.gameObjectValue;
			var buttonMessage = button.GetComponent< UIButtonMessage >();
			if( buttonMessage == null ) {
				buttonMessage = button.AddComponent< UIButtonMessage >();
			}
			buttonMessage.target = clipboardReceiver.gameObject;
			buttonMessage.functionName = "CopyClipboard";
		}

	}

	public static bool GetBoolValue( string value )
	{
		// Case-sensitive: "true" is true, while "True", "1" or null are false.
		return (value == "true");
	}

	public static void AddCharacterPicture( ComponentSetting setting )
	{
		var target = setting.gameObject;

		// The parameterless lookup skips inactive objects, so only an active CharacterPicture
		// below the setting is reused; otherwise the prefab is cloned under the setting's object
		// with unit scale at the origin.
		var cp = setting.GetComponentInChildren< CharacterPicture >();
		if( cp == null )
		{
			var prefab = Resources.Load("Prefabs/Talk/CharacterPicture") as GameObject;
			if( prefab == null ) {
				Debug.LogError( "prefab not found" );
				return;
			}
			var scr = prefab.GetComponent< CharacterPicture >();
			cp = ObjectUtil.CloneGameObject( scr, target.transform );

			cp.transform.localScale = Vector3.one;
			cp.transform.localPosition = Vector3.zero;
		}

		int characterId = 0;
		var size = CharacterPicture.Size.Normal;
		var expression = Obtero.Const.CharacterExpression.Normal;
		bool cheek = false;
		int depth = 10;
		bool isFlip = false;

		var characterIdParam = setting.paramList.Find( (m) => (m.key == "characterId" ));
		if( characterIdParam != null )
		{
			int.TryParse( characterIdParam.value, out characterId );
		}

		var isFlipParam = setting.paramList.Find( (m) => (m.key == "isFlip" ));
		if( isFlipParam != null )
		{
			isFlip = GetBoolValue( isFlipParam.value );
		}

		//AB外から指定したcharacterIdの書式(指定した名前にはcharacterIdが先頭に追加されているけど、設定項目のキー名がバラバラ)
		var characterIdFormatParam = setting.paramList.Find( (m) => (m.key == "characterIdFormat" ));
		if( characterIdFormatParam != null )
		{
			// Read after "characterId", so when both keys are present the replaced format text
			// wins; a result that is not a number sets the id to 0.
			int.TryParse( SourceReplacer.GetInstance().Replace( characterIdFormatParam.value ), out characterId );
		}

		var sizeParam = setting.paramList.Find( (m) => (m.key == "size" ));
		if( sizeParam != null )
		{
			var s = 0;
			int.TryParse( sizeParam.value, out s );
			// The number is cast straight to the enum, for example "0" becomes the size whose
			// underlying value is 0.
			size = (CharacterPicture.Size)s;
		}

		var expParam = setting.paramList.Find( (m) => (m.key == "expression" ));
		if( expParam != null )
		{
			var e = 1;
			int.TryParse( expParam.value, out e );
			expression = (Obtero.Const.CharacterExpression)e;
		}

		var cheekParam = setting.paramList.Find( (m) => (m.key == "cheek" ));
		if( cheekParam != null )
		{
			cheek = GetBoolValue( cheekParam.value );
		}

		var depthParam = setting.paramList.Find( (m) => (m.key == "depth" ));
		if( depthParam != null )
		{
			int.TryParse( depthParam.value, out depth );
		}

		// SetUp runs before expression, cheek and depth are assigned, and the object is activated
		// in between.
		cp.SetUp( characterId, size, 0, 0, isFlip );
		cp.gameObject.SetActive( true );
		cp.expressionType = expression;
		cp.activeCheek = cheek;
		cp.depth = depth;
	}

	public static void AddRenderQueueAdjuster( ComponentSetting setting )
	{
		// Every entry is optional; a referenced object without a UIWidget or Renderer assigns null
		// to the corresponding field.
		var c = setting.gameObject.AddComponent<RenderQueueAdjuster>();

		var w = GetComponentSettingParam( setting,"targetWidget" );
		if( w != null && w.gameObjectValue != null ) {
			var uiWidget = w.gameObjectValue.GetComponent<UIWidget>();
			c.targetWidget = uiWidget;
		}

		var i = GetComponentSettingParam( setting,"ignoreFormat" );
		if( i != null ) {
			c.ignoreFormat = GetBoolValue(i.value);
		}

		var r = GetComponentSettingParam( setting,"targetRenderer" );
		if( r != null && r.gameObjectValue != null ) {
			var renderer = r.gameObjectValue.GetComponent<Renderer>();
			c.targetRenderer = renderer;
		}

		var applyAllChildrenComponent = GetComponentSettingParam( setting,"applyAllChildren" );
		if( applyAllChildrenComponent != null )
		{
			c.applyAllChildren = GetBoolValue(applyAllChildrenComponent.value);
		}

		var searchChildrenDepthComponent = GetComponentSettingParam( setting,"searchChildrenDepth" );
		if( searchChildrenDepthComponent != null )
		{
			int depth;
			// searchChildrenDepth is changed only when the text parses, so bad text keeps the
			// component's own value.
			if( int.TryParse( searchChildrenDepthComponent.value, out depth ) ) {
				c.searchChildrenDepth = depth;
			}
		}
	}

	public static void AddRotationObject( ComponentSetting setting )
	{
		var c = setting.gameObject.AddComponent<RotationObject>();

		var r = GetComponentSettingParam( setting,"rotate" );
		if( r != null ) {
			float rotate;
			// rotate is changed only on a successful parse.
			if( float.TryParse( r.value, out rotate ) ) {
				c.rotate = rotate;
			}
		}
	}

	public static void AddPageManager( ComponentSetting setting )
	{
		var pm = setting.gameObject.AddComponent<AssetBundlePageManager>();

		var d = GetComponentSettingParam( setting,"delay" );
		if( d != null )
		{
			float delay;
			// Unlike rotate, the delay is assigned even when parsing fails, which sets it to 0.
			float.TryParse( d.value, out delay );
			pm.pageMoveDelay = delay;
		}

		var a = GetComponentSettingParam( setting,"disableAutoMove" );
		if( a != null )
		{
			pm.disableAutoMoveAfterPress = GetBoolValue( a.value );
		}
	}

	public static void AddPageWithTabManager( ComponentSetting setting )
	{
		var pm = setting.gameObject.AddComponent<AssetBundlePageWithTabManager>();

		var d = GetComponentSettingParam( setting,"delay" );
		if( d != null )
		{
			float delay;
			float.TryParse( d.value, out delay );
			pm.pageMoveDelay = delay;
		}

		var t = GetComponentSettingParam( setting,"tabController" );
		if( t != null && t.gameObjectValue != null )
		{
			var tabGameObject = t.gameObjectValue;
			// A new AssetBundleTabController is added to the referenced tab object on each call
			// and linked to this manager.
			pm.tabController = tabGameObject.AddComponent<AssetBundleTabController>();
		}

		var pr = GetComponentSettingParam( setting,"prevButton" );
		if( pr != null && pr.gameObjectValue != null )
		{
			pm.arrowButtonPrev = pr.gameObjectValue;
		}

		var nx = GetComponentSettingParam( setting,"nextButton" );
		if( nx != null && nx.gameObjectValue != null )
		{
			pm.arrowButtonNext = nx.gameObjectValue;
		}

		// Defaults to true when the key is missing, whereas AddPageManager leaves the component's
		// own value.
		var disableAutoMove = true;
		var a = GetComponentSettingParam( setting,"disableAutoMove" );
		if( a != null )
		{
			disableAutoMove = GetBoolValue( a.value );
		}

		pm.disableAutoMoveAfterPress = disableAutoMove;
	}

	public static void AddBannerContent( ComponentSetting setting )
	{
		setting.gameObject.AddComponent< AssetBundleBannerContent >();
	}

	public static void AddTabItem( ComponentSetting setting )
	{
		var item = setting.gameObject.AddComponent< AssetBundleTabItem >();

		var idx = 0;
		var i = GetComponentSettingParam( setting, "index" );
		// tabIndex and toggleGroup are set only when their text parses; otherwise the component
		// keeps its own values.
		if( i != null && int.TryParse( i.value, out idx ) )
		{
			item.tabIndex = idx;
		}

		var group = 1;
		var g = GetComponentSettingParam( setting, "group" );
		if( g != null && int.TryParse( g.value, out group ) )
		{
			item.toggleGroup = group;
		}
	}

	public static void AddButton( ComponentSetting setting )
	{
		// Always adds a new Button; SetUp with the sound and a null click action runs only when
		// playSoundId parses as an int.
		var bt = setting.gameObject.AddComponent< Button >();
		var w = GetComponentSettingParam( setting,"afterClickDisableTime" );
		if( w != null )
		{
			float time;
			if( float.TryParse( w.value, out time ) ) {
				bt.afterClickDisableTime = time;
			}
		}

		var seComponent = GetComponentSettingParam( setting,"playSoundId" );
		if( seComponent != null )
		{
			int id;
			if( int.TryParse( seComponent.value, out id ) ) {
				var seId = (SeId)id;
				bt.SetUp( new Button.ButtonParams(
									onClicked:null,
									playSound:seId ));
			}
		}
	}

	public static void AddButtonEffect( ComponentSetting setting )
	{
		setting.gameObject.AddComponent< ButtonEffect >();
	}

	public static void AddTapEffect( ComponentSetting setting )
	{
		setting.gameObject.AddComponent< TapEffect >();
	}

	public static void AddTapSoundCharacterVoice( ComponentSetting setting )
	{
		var snd = setting.gameObject.AddComponent<TapSoundCharacterVoice>();

		var w = GetComponentSettingParam( setting,"clipName" );
		if( w != null )
		{
			// The clip name is stored as raw text with no replacement.
			snd.clipName = w.value;
		}
	}

	public static void FindBgmComponent( GameObject target, out EventPageBgmComponent bgmComponent )
	{
		// Passing false searches only active objects; the out value is null when none is found.
		var c = target.GetComponentInChildren< EventPageBgmComponent >(false);
		bgmComponent = c;
		if( c == null ) return;
		// The delegate reads audioClip when invoked, so a clip set later still plays, and a
		// missing clip plays nothing.
		bgmComponent.PlayBgmDelegate = () => {
			if( c.audioClip != null ) SoundManager.Instance.PlayBGM( c.audioClip );
		};
	}

	public static void AddReloadEventPage( ComponentSetting setting )
	{
		// Only in EventMainScene is anything attached; in other scenes the setting is left alone.
		if( SceneManager.Instance.currentMainScene != typeof( EventMainScene ) ) {
			return;
		}
		AddButton( setting );
		var btt = setting.gameObject.GetComponent< Button >();
		if( btt == null ) return;

		// Assigned after AddButton, this replaces the null click action from SetUp. The tap
		// re-requests event details for the last shown event and on success re-runs both replace
		// processes over the EventAssetBundleViewScene object, ignoring the callback's arguments.
		btt.onClicked = () => {
			EventServiceGenerated.New().Detail(
				EventServiceGenerated.New().GetState().lastShowEventId,
				( _openingStory, _userGifts ) => {
					var target = SceneManager.Instance.GetSceneObject( typeof(EventAssetBundleViewScene) );
                    ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren( target, true, null );
                    UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren( target, true, null );
				},
				( meta ) => {
					SystemMessageManager.Instance.HandleError( meta );
				}
			);
		};
	}

	#endregion ComponentSetting

}
