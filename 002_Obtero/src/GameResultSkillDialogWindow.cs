/*
 * Dialog listing the skill history of one scorebook entry, which InitWithParam passes to the list
 * with the batting side. Tapping a skill icon hides this dialog and opens the skill detail dialog,
 * whose close callback shows it again. _isPopUp follows that state, so TryClose closes this dialog
 * only while it is shown. It returns false while the detail dialog is on top.
 */
using UnityEngine;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;

public class GameResultSkillDialogWindow : WindowSceneRoot {
	public class DialogParam
	{
		public ScorebookData scorebook { get; set; }
		public int inning { get; set; }
		public GameInningType inningType { get; set; }
	}

	[SerializeField]
	private SkillHistoryList _skillHistoryList;

	private ScorebookData _scorebook = null;

	private GameInningType _inningType = GameInningType.BattingFirst;
	private bool _isPopUp = true;

	public override void Awake()
	{
		base.Awake();
		WireTaps("OnTapCloseButton"); // as the prefab wired
	}

	public override void Init()
	{
		base.Init();
		_skillHistoryList.onTapSkillIcon += OnTapSkillIcon;
		// The handler added here is removed in Format, and _isPopUp is reset each time the dialog
		// is initialised.
		_isPopUp = true;
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		var param = sceneParam as DialogParam;
		// A null param, or one of another type, is ignored, and the list keeps its earlier
		// contents.
		if(param != null)
		{
			_scorebook = param.scorebook;
			_inningType = param.inningType;
			_skillHistoryList.RefreshList(_scorebook, _inningType);
		}
	}

	public override void Format()
	{
		_skillHistoryList.ResetScrollViewPanel();
		_skillHistoryList.onTapSkillIcon -= OnTapSkillIcon;
		base.Format();
	}

	private void OnTapSkillIcon(int skillId, FieldingPositionType positionType)
	{
		popObject.PopDown();
		_isPopUp = false;
		Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(null, new SkillDetailDialogWindow.Param(
			positionType,
			onClose: () => 
			{
				popObject.PopUp();
				_isPopUp = true;
			},
			skillId: skillId,
			ability: null, isShowParameter: false, gamePlayerData: null));
	}

	private void OnTapCloseButton()
	{
		Close();
	}

	public override bool TryClose()
	{
		if(_isPopUp)
		{
			OnTapCloseButton();
			return true;
		}
		return false;
	}
}
