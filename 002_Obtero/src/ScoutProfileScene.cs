using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// The player's own scout appeal: play style, block and talk type (the pull-downs) and a free
/// appeal text, registered on the board for teams to see, or taken off it.
/// </summary>
public class ScoutProfileScene : SceneRoot
{
	[SerializeField]
	private ScoutAppealPullDownView _pullDowns;

	[SerializeField]
	private UIInput _appealInput;

	[SerializeField]
	private GameObject _cancelButton;

	private UserAppealBoardLargeData _userAppealBoard;

	public UserAppealBoardLargeData userAppealBoard
	{
		get { return _userAppealBoard; }
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// as the scene file wired
		WireTaps("OnTapRegister");
		WireTaps(new GameObject[] { _cancelButton }, new string[] { "OnTapCancel" });
	}

	public override void InitAsync(System.Action onComplete)
	{
		// The scene opens either way; without an appeal the fields start empty.
		ScoutServiceGenerated.New().UserAppealInfo(userAppealBoard =>
		{
			Show(userAppealBoard);
			base.InitAsync(onComplete);
		},
		metadata =>
		{
			Show(null);
			base.InitAsync(onComplete);
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	private void Show(UserAppealBoardLargeData userAppealBoard)
	{
		_userAppealBoard = userAppealBoard;
		if (userAppealBoard != null)
		{
			_pullDowns.SetValues(userAppealBoard.playStyle, userAppealBoard.blockId, userAppealBoard.talkType);
			_appealInput.value = userAppealBoard.appeal;
		}
		else
		{
			_pullDowns.SetValues(UserAppealBoardLargeData.PlayStyle.None, null, UserAppealBoardLargeData.TalkType.None);
			_appealInput.value = string.Empty;
		}
		_cancelButton.SetActive(userAppealBoard != null);
	}

	private void OnTapRegister()
	{
		var condition = _pullDowns.GetParam();
		bool isNew = _userAppealBoard == null;
		ScoutServiceGenerated.New().UserAppealRegister(condition.playStyle, condition.talkType, condition.blockId, _appealInput.value,
			userAppealBoard =>
			{
				Show(userAppealBoard);
				DialogWindow.Open(Localization.instance.Get("team_appeal_board"),
					Localization.instance.Get(isNew ? "team_appeal_board_dialog_message_new" : "team_appeal_board_dialog_message_change"));
			},
			metadata => Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata));
	}

	private void OnTapCancel()
	{
		ScoutServiceGenerated.New().UserAppealCancel(() =>
		{
			Show(null);
			DialogWindow.Open(Localization.instance.Get("team_appeal_board_cancel_title"),
				Localization.instance.Get("team_appeal_board_cancel_message"));
		},
		metadata => Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata));
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_scout");
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.TitleWithBackground;
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}
}
