/*
 * Confirmation page that ends the add-player flow. Init shows the avatar, position icon and name
 * taken from the AvatarState. StartScene plays the position animation and points the frame's OK
 * button, always enabled here, at the completion handler. Completing sends the unlock id, name and
 * position to AvatarService.Receive. On success, all four add-player scenes are destroyed, the
 * character list returns to its list view, and a dialog reports success; only when that dialog is
 * closed is the AvatarState cleared and the new character handed to the list.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

using System.Collections.Generic;

using MasterData						= Obtero.Common.MasterDataManager;

using Obtero;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class AddPlayerCheckScene : SceneRoot 
{
	public override void Awake()
	{
		// The page slides inside the add-player frame, which its scene file named as a parent scene.
		relativeScenes = new string[] { "AddPlayerScene" };
		base.Awake();
	}

	[SerializeField] private AvatarDisplay			_avatarDisplay;
	[SerializeField] private UISprite				_positionIcon;
	[SerializeField] private UILabel				_positionName;
	[SerializeField] private UILabel				_playerName;

	/// <summary>
	/// Passed to SpriteNameUtil together with the position to get the icon's sprite name.
	/// </summary>
	private int					_iconSize = 37;
	private AddPlayerScene		addPlayerScene;

	public override void Init()
	{
		base.Init();

		AvatarState avatarState = AvatarService.New().GetState();

        var avatarData = new System.Collections.Generic.List<AvatarData>();
        avatarData.Add(MasterData.GetAvatar(avatarState.avatarId));

        _avatarDisplay.AllAvatarSetUp(avatarData, avatarState.positionType, null);
        _avatarDisplay.DisplayAvatarChange(avatarData[0]);

        // 左上の名前
        _positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(_iconSize, avatarState.positionType);
        _positionName.text = ConstFieldingPositionTypeExt.GetName(avatarState.positionType);

        // 選手名
        _playerName.text = avatarState.playerName;
    }

	public override void StartScene()
	{
		base.StartScene();

		AvatarState avatarState = AvatarService.New().GetState();

		addPlayerScene = SceneManager.Instance.GetActiveScene<AddPlayerScene>();

		_avatarDisplay.PlayPositionAnimation(avatarState.positionType);

		string spriteName = "btn_yellow_txt_select3";
		addPlayerScene.SetOkButtonLabel(spriteName);
		addPlayerScene.SetOkButtonEnable(true);
		addPlayerScene.SetButtonEvents(OnCompeteButtonClick, OnBackButtonClick);

		SlideObject.onCompleteOnce += OnSlideComplete;
	}

	private void OnSlideComplete()
	{
		addPlayerScene.AppearText("add_player_confirm_message");
	}

	public override void Format()
	{
		SlideObject.onCompleteOnce -= OnSlideComplete;

		base.Format();
	}

	private void OnCompeteButtonClick()
	{
		AvatarService avatarService = AvatarService.New();

		AvatarState avatarState = avatarService.GetState();

		// Copied into a local so the dialog callback below still has the id after
		// avatarState.Clear runs.
		long unlockId = avatarState.userUnlockedAvatarId;
		avatarService.Receive(
			unlockId, 
			avatarState.playerName, 
			avatarState.positionType,
			delegate(PlayerLargeData player) 
			{
				// The pages and their frame are all torn down before the dialog opens, so none of
				// them remain behind it.
				SceneManager.Instance.DestroyScene(typeof(AddPlayerCheckScene));
				SceneManager.Instance.DestroyScene(typeof(AddPlayerAvatarNameScene));
				SceneManager.Instance.DestroyScene(typeof(AddPlayerPositionScene));
				SceneManager.Instance.DestroyScene(typeof(AddPlayerScene));

				CharaListScene charaListScene = SceneManager.Instance.GetActiveScene<CharaListScene>();
				// When no CharaListScene is active, both the view change and the later
				// CreatedCharacter call are skipped and only the dialog appears.
				if(charaListScene != null)
				{
					charaListScene.ChangeView(CharaListScene.ViewType.CharaList);
				}

				SystemMessageManager.Instance.OpenDialog(
					Localization.instance.Get("addplayer_title"),
					Localization.instance.Get("addplayer_success"),
					SystemMessageManager.DialogButtonType.Ok,
					null,
					SeId.Button,
					SystemMessageManager.DialogButtonType.None,
					null,
					SeId.Button,
					delegate
					{
						// Clearing waits for the dialog to close; avatarState was captured at the
						// start of the click, so this clears that same object.
						avatarState.Clear();

						if ( charaListScene != null ) {
							charaListScene.CreatedCharacter( unlockId, player );
						}
					}
					);
			}, 
			delegate(Metadata metadata) 
			{
				SystemMessageManager.Instance.HandleError(metadata);
			}
		);

	}

	public void OnBackButtonClick()
	{
		this.SlideToScene<AddPlayerAvatarNameScene>(SlideObject.SlideDirection.Right);
	}
}
