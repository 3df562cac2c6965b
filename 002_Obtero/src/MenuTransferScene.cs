/*
 * Shows the data-transfer credentials: the player's user code and the password from the register
 * state. It slides the result dialog in from off-screen and can hand both values to the device's
 * mail app. The mail button loads a text template from an asset bundle, fills it with the two
 * label texts and opens a mailto link. Back navigation returns to the previous scene.
 */
using UnityEngine;

using Holoville.HOTween;

using System;
using Beltelio;

using Obtero.Assets;
using Obtero.Common;
using Holoville.HOTween.Core;

public class MenuTransferScene : SceneRoot {
	[SerializeField] GameObject _completeDialog;
	[SerializeField] UILabel _playerID;
	[SerializeField] UILabel _code;

	public MenuTransferScene() { }
	
	public override BgmId bgmId {
		get { return BgmId.Common; }
	}
	
	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		WireTaps("OnMailButtonClick"); // as the scene file wired
	}

	protected override CommonScene.NaviType GetNaviType(){
		return CommonScene.NaviType.NaviWithBack;
	}
	
	public override CommonScene.HeaderType GetHeaderType(){
		return CommonScene.HeaderType.Title;
	}
	
	public override string GetHeader(){
		return Localization.instance.Get ("header_menu_transfer");
	}
	
	public override void StartScene() {
		var registerState = Obtero.Service.RegisterServiceGenerated.New().GetState();
		_playerID.text = Obtero.Models.Data.MyUserData.Instance.userCode;
		_code.text = registerState.password;
		
		// Starts the dialog 1200 units to the right and tweens it to the origin over 0.3 seconds.
		_completeDialog.transform.localPosition = new Vector3( 1200.0f, 0, 0 );
		
		var tweenParam = new TweenParms()
			.Prop( "localPosition", new Vector3( 0, 0, 0 ))
			.Ease( EaseType.EaseOutCubic );
		
		HOTween.To( _completeDialog.transform, 0.3f, tweenParam);
		
		base.StartScene();
	}
	
	public override void OnGlobalNaviBack(){
		SceneManager.Instance.BackScene();
	}

	public void OnMailButtonClick() {
		// Shared between the load step and OnFinish; it stays null if the bundle load returns
		// nothing.
		TextAsset textAsset = null;

		var task = new Task<object>();
		task.Add((Task<object>.Callbacks callbacks, object lastResult ) => {
			// The clear shield goes up before the asynchronous load, and OnFinish always takes it
			// down, whether the load succeeded or failed.
			ShieldManager.Instance.DisplayClearShield();

			AssetInfo assetInfo = AssetInfo.GetDataTransferSendMailText();
			this.GetContext().BeginLoad<TextAsset>(assetInfo.AssetBundleName, assetInfo.AssetName).ContinueWith( (op) => {
				// A null asset is reported as ClientCantLoadAssetBundle instead of throwing, so
				// OnFinish still runs.
				if(op.Result != null) {
					textAsset = op.Result;
					callbacks.onFinish(Obtero.Models.Data.Metadata.CreateSuccess());
				}
				else{
					var metadata = Obtero.Models.Data.Metadata.CreateError(Obtero.Models.Data.ErrorData.ErrorId.ClientCantLoadAssetBundle);
					callbacks.onFinish(metadata);
				}
			});
		});

		task.OnFinish(() => {
			ShieldManager.Instance.HideClearShield();
			if(task.LastMetadata.isSuccess ) {
				if( textAsset != null ) {
					var title = Uri.EscapeDataString( Localization.instance.Get( "data_transfer_send_mail_title" ) );
					var body = textAsset.text;
					// The template's {0} gets the player ID and {1} the transfer code, both read
					// back from the labels shown on screen.
					var bodyFilled = string.Format( body, _playerID.text, _code.text );
					var bodyEncoded = Uri.EscapeDataString( bodyFilled );

					// No recipient is given, so the user picks one. Title and body are escaped
					// first, so spaces, line breaks and "&" cannot split the query.
					Application.OpenURL( "mailto:?subject=" + title + "&body=" + bodyEncoded );
				}
			}
		});

		task.Start();
	}
}
