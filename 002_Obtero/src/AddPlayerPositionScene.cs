/*
 * First page of the add-player flow, where a pitcher or fielder position is chosen. Awake creates
 * a UIButtonMessage child for each button, and that child calls the click handler by name.
 * StartScene slides the frame's content in from the right, reapplies the position stored in the
 * AvatarState and takes over the frame's OK and back buttons. Each choice goes through
 * SetPosition, which writes the state and refreshes the highlights, labels, icon, avatar and OK
 * button. OK moves on to the name page only once a position is set.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

using System.Collections.Generic;

using MasterData						= Obtero.Common.MasterDataManager;
using FieldingPositionType				= Obtero.Const.FieldingPositionType;
using ConstFieldingPositionTypeExt		= Obtero.ConstFieldingPositionTypeExt;

using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class AddPlayerPositionScene : SceneRoot
{
	public override void Awake()
	{
		// The page slides inside the add-player frame, which its scene file named as a parent scene.
		relativeScenes = new string[] { "AddPlayerScene" };
		base.Awake();
		// The scene file wired the two position buttons to these handlers.
		string[] taps = { "_pitcherButton", "OnPitcherButtonClick", "_fielderButton", "OnFielderButtonClick" };
		// Entries come in pairs of object name and method name, so the loop steps by two;
		// UIButtonMessage reaches the handler through that string, so renaming
		// OnPitcherButtonClick or OnFielderButtonClick silently unhooks it.
		for (int i = 0; i < taps.Length; i += 2)
		{
			UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = taps[i]; m.target = gameObject; m.functionName = taps[i + 1];
		}
	}

	[SerializeField] private SelectEffect[]		_positionSelects;
	[SerializeField] private UILabel			_positionName;
	[SerializeField] private UISprite			_positionIcon;
	[SerializeField] private UILabel			_positionDescription;
	[SerializeField] private AvatarDisplay		_avatarDisplay;

	private AddPlayerScene		_addPlayerScene;
	private FieldingPositionType		_currentPosition = FieldingPositionType.None;
	
    public override void InitAsync(System.Action onComplete)
    {
    	AvatarState avatarState = AvatarService.New().GetState();

        var avatarData = new System.Collections.Generic.List<AvatarData>();
        avatarData.Add(MasterData.GetAvatar(avatarState.avatarId));

        _avatarDisplay.AllAvatarSetUp(avatarData, avatarState.positionType, null);
        _avatarDisplay.DisplayAvatarChange(avatarData[0]);

		base.InitAsync(onComplete);
    }


	public override void StartScene()
	{
		base.StartScene();

		_addPlayerScene = SceneManager.Instance.GetActiveScene<AddPlayerScene>();

		_addPlayerScene.SlideInContents(SlideObject.SlideDirection.Right);
		
		AvatarState avatarState = AvatarService.New().GetState();

		// Reapplying the stored value restores a choice made before going forward and coming back,
		// and for None it leaves OK disabled.
		SetPosition(avatarState.positionType);

		_addPlayerScene.SetOkButtonEnable(avatarState.positionType != FieldingPositionType.None);

		string spriteName = "btn_yellow_txt_select1";
		_addPlayerScene.SetOkButtonLabel(spriteName);

		_addPlayerScene.SetButtonEvents(OnOkButtonClick, OnBackButtonClick);

		SlideObject.onCompleteOnce += OnSlideComplete;
	}
	
	public override void Format()
	{
		SlideObject.onCompleteOnce -= OnSlideComplete;

		base.Format();
	}

	private void OnSlideComplete()
	{
		_addPlayerScene.AppearText("add_player_select_position_message");
	}

	private void OnPitcherButtonClick()
	{
		SetPosition(FieldingPositionType.Pitcher);
	}

	private void OnFielderButtonClick()
	{
		SetPosition(FieldingPositionType.Fielder);
	}

	private void SetPosition(FieldingPositionType positionType)
	{
		AvatarState avatarState = AvatarService.New().GetState();
		avatarState.positionType = positionType;
		_currentPosition = positionType;

		// Select slot i lights up when i equals the enum's numeric value minus one; if None is 0,
		// its index is -1 and every slot is cleared.
		int index = (int)positionType - 1;
		for(int i = 0; i < _positionSelects.Length; i++)
		{
			var isSelected = (i == index);
			_positionSelects[i].Select(isSelected);
		}

		_positionName.text = ConstFieldingPositionTypeExt.GetName(positionType);
		_positionDescription.text =ConstFieldingPositionTypeExt.GetDescription(positionType);
		// The icon sprite name is a fixed prefix plus the label from ConstFieldingPositionTypeExt.
		_positionIcon.spriteName = "board_img_" + ConstFieldingPositionTypeExt.GetLabel(positionType);
		_positionIcon.MakePixelPerfect();

        _avatarDisplay.DisplayAvatarChange(MasterData.GetAvatar(avatarState.avatarId));

        bool positionSelected = (positionType != FieldingPositionType.None);
		
		_addPlayerScene.SetOkButtonEnable(positionSelected);
		_avatarDisplay.PlayPositionAnimation(_currentPosition);
	}

	private void OnOkButtonClick()
	{
		AvatarState state = AvatarService.New().GetState();
		if(state.positionType != FieldingPositionType.None)
		{
			this.SlideToScene<AddPlayerAvatarNameScene>(SlideObject.SlideDirection.Left, null, false, false);
		}
	}

	public void OnBackButtonClick()
	{
		// With the character list open, leaving switches it to its create-new view and destroys
		// the add-player scenes; otherwise BackScene is used.
		CharaListScene charaListScene = SceneManager.Instance.GetActiveScene<CharaListScene>();
		if(charaListScene != null)
		{
			charaListScene.ChangeView(CharaListScene.ViewType.CreateNew);
			
			// 再入場の場合、キャラ追加画面を削除
			SceneManager.Instance.DestroyScene(typeof(AddPlayerAvatarNameScene));
			SceneManager.Instance.DestroyScene(typeof(AddPlayerPositionScene));
			SceneManager.Instance.DestroyScene(typeof(AddPlayerScene));
		}
		else
		{
			SceneManager.Instance.BackScene();
		}
	}
}
