/*
 * Provides the edit form for a scout appeal: play style, affiliated block and talk type pull-downs
 * plus an appeal text. Init runs Prepare, which fills each pull-down from the enum values or the
 * user's block list. Prepare also shows either an inline UIInput or a tappable label that opens a
 * multiline input window, depending on a game-function flag. SetData takes user or team appeal
 * data and selects the matching entries, and the pull-down callbacks store the picks in fields.
 * OnTapRegister hands those fields and the appeal text to the delegate given to Setup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio.Util;
using Obtero.Logic;
using Obtero.Models.Data;

/// <summary>
/// スカウト版プロフィールビュー（編集時）
/// </summary>
[RequireComponent(typeof(SlideObject))]
public class ScoutProfileEditView : ScoutProfileViewBase
{
    /// <summary> アピール文を省略して表示する際の最大高さ </summary>
    private const int APPEAL_MAX_HEIGHT = 62;

    [SerializeField]
    private PullDownList _playStylePullDown;
    [SerializeField]
    private PullDownList _blockPullDown;
    [SerializeField]
    private PullDownList _talkTypePullDown;
    [SerializeField]
    private UIInput _appealInput;
    [SerializeField]
    private UILabel _appealLabel;

    private SlideObject _slide;
    private UserAppealBoardLargeData.PlayStyle _playStyle;
    /// <summary>
    /// null means no block, which is index 0 of the block pull-down.
    /// </summary>
    private int? _blockId;
    private UserAppealBoardLargeData.TalkType _talkType;
    private List<UserAppealBoardLargeData.PlayStyle> _playStyleList;
    private List<UserAppealBoardLargeData.TalkType> _talkTypeList;
    private List<BlockMinimumData> _blockDatas;
    /// <summary>
    /// The text sent on register, set by ShowAppeal and SetAppealLabel; in input mode it is read
    /// from the field again on tap.
    /// </summary>
    private string _appeal = string.Empty;

    public delegate void RegisterDelegate(
        UserAppealBoardLargeData.PlayStyle playStyle, 
        int? blockId, 
        UserAppealBoardLargeData.TalkType talkType, 
        string appeal);
    /// <summary>
    /// Set by Setup; OnTapRegister does nothing while it is null.
    /// </summary>
    public RegisterDelegate _onRegister;

    public override SlideObject slide
    {
        get
        {
            return _slide;
        }
    }

    public List<UserAppealBoardLargeData.PlayStyle> playStyleList
    {
        get
        {
            if (_playStyleList == null)
            {
                // Built once from Enum.GetValues, ordered by underlying value; list positions are
                // the pull-down indices, so index and enum value map both ways.
                var list = System.Enum.GetValues(typeof(UserAppealBoardLargeData.PlayStyle)) as UserAppealBoardLargeData.PlayStyle[];
                _playStyleList = new List<UserAppealBoardLargeData.PlayStyle>(list);
            }
            return _playStyleList;
        }
    }

    public List<UserAppealBoardLargeData.TalkType> talkTypeList
    {
        get
        {
            if (_talkTypeList == null)
            {
                var list = System.Enum.GetValues(typeof(UserAppealBoardLargeData.TalkType)) as UserAppealBoardLargeData.TalkType[];
                _talkTypeList = new List<UserAppealBoardLargeData.TalkType>(list);
            }
            return _talkTypeList;
        }
    }

    public override void Awake()
    {
        base.Awake();
        _slide = GetComponent<SlideObject>();
        // as the scene file wired: the register button and the appeal label that opens its input
        WireTaps(new GameObject[] { _appealLabel.gameObject }, new string[] { "OnTapAppealLabel" });
        WireTaps("OnTapRegister");
    }

    public override void Init()
    {
        base.Init();
        Prepare();
    }

    /// <summary>
    /// Until this is called, register taps have no effect.
    /// </summary>
    public void Setup(RegisterDelegate onSubmit)
    {
        _onRegister = onSubmit;
    }

    private void Prepare()
    {
        //プレイスタイル
        var playStyleLabels = new List<string>();
        foreach (var playStyle in playStyleList)
        {
            playStyleLabels.Add(playStyle.GetLabel());
        }

        //所属先
        var blockLabels = new List<string>();
        // Index 0 is the none entry, so each block sits one index above its position in
        // _blockDatas.
        blockLabels.Add(Localization.instance.Get("scout_select_none"));
        // _blockDatas is kept so SetBlockPullDownSelect and OnSelectBlock map indices against the
        // same list that built the labels.
        _blockDatas = MyUserData.Instance.GetBlockDataList();
        foreach (var block in _blockDatas)
        {
            blockLabels.Add(block.name);
        }

        //アピールタイプ
        var talkTypeLabels = new List<string>();
        foreach (var talkType in talkTypeList)
        {
            talkTypeLabels.Add(talkType.GetLabel());
        }

        //デフォルトの設定
        _playStylePullDown.SetUpDefault(playStyleLabels, 0, OnSelectPlayStyle);
        // The block pull-down is optional; when it is absent, its selection and _blockId are never
        // touched.
        if (_blockPullDown != null)
        {
           _blockPullDown.SetUpDefault(blockLabels, 0, OnSelectBlock);
        }

        _talkTypePullDown.SetUpDefault(talkTypeLabels, 0, OnSelectTalkType);

        // With the flag on, the label and window are used and the inline input is disabled and
        // hidden; with it off, the inline input is used.
        bool isEnableAppealEdit = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_V4_0_0);

        // _appealInput.enabled is later read by ShowAppeal and OnTapRegister to tell which of the
        // two modes is active.
        _appealInput.enabled = isEnableAppealEdit == false;
        var appealInputParent = _appealInput.gameObject;
        appealInputParent.SetActive(isEnableAppealEdit == false);

        // The label's parent object is toggled opposite to the input.
        var appealLabelParent = _appealLabel.transform.parent.gameObject;
        appealLabelParent.SetActive(isEnableAppealEdit);
    }

    /// <summary>
    /// プロフィールの表示
    /// </summary>
    /// <param name="data"></param>
    public override void SetData(object data)
    {
        // Null data leaves the form as it was, and data of any other unrecognized type is ignored
        // as well.
        if (data == null)
        {
            return;
        }

        if (data is UserAppealBoardLargeData)
        {
            var userAppeal = (UserAppealBoardLargeData)data;
            ShowAppeal(userAppeal.playStyle, userAppeal.blockId, userAppeal.talkType, userAppeal.appeal);
        }
        else if (data is TeamAppealBoardDetailData)
        {
            var teamAppeal = (TeamAppealBoardDetailData)data;
            // Team data carries no block, so the block pull-down is set to the none entry.
            ShowAppeal(teamAppeal.playStyle, null, teamAppeal.talkType, teamAppeal.appeal);
        }
    }

    /// <summary>
    /// アピール文の表示
    /// </summary>
    /// <param name="playStyle"></param>
    /// <param name="blockId"></param>
    /// <param name="talkType"></param>
    /// <param name="appeal"></param>
    private void ShowAppeal(UserAppealBoardLargeData.PlayStyle playStyle, int? blockId, 
        UserAppealBoardLargeData.TalkType talkType, string appeal)
    {
        SetPlayStylePullDownSelect(playStyle);
        SetBlockPullDownSelect(blockId);
        SetTalkTypePullDownSelect(talkType);

        // Input mode writes the field and _appeal and skips the label.
        if (_appealInput.enabled)
        {
            _appeal = appeal;
            _appealInput.value = appeal;
          return;
        }

        SetAppealLabel(appeal);
    }

    /// <summary>
    /// アピール文のラベル表示
    /// </summary>
    /// <param name="appeal"></param>
    private void SetAppealLabel(string appeal)
    {
        _appeal = appeal;
        // The text is cut with an ellipsis to fit within APPEAL_MAX_HEIGHT.
        StringUtil.SetLabelUseEllipsis(appeal, _appealLabel, APPEAL_MAX_HEIGHT);
    }

    /// <summary>
    /// プレイスタイルの表示
    /// </summary>
    /// <param name="playStyle"></param>
    private void SetPlayStylePullDownSelect(UserAppealBoardLargeData.PlayStyle playStyle)
    {
        int index = playStyleList.FindIndex(m => m == playStyle);
        _playStylePullDown.Select(index);
    }

    /// <summary>
    /// 所属先の表示
    /// </summary>
    /// <param name="blockId"></param>
    private void SetBlockPullDownSelect(int? blockId)
    {
        if (_blockPullDown == null)
        {
            return;
        }

        if (blockId == null)
        {
            _blockPullDown.Select(0);
            return;
        }

        // The +1 skips the none entry; e.g. the block at _blockDatas[2] is pull-down index 3, and
        // a block id not in the list gives -1 + 1 = 0, the none entry.
        int index = _blockDatas.FindIndex(m => m.id == blockId.Value) + 1;
        _blockPullDown.Select(index);
    }

    /// <summary>
    /// アピールタイプの表示
    /// </summary>
    /// <param name="talkType"></param>
    private void SetTalkTypePullDownSelect(UserAppealBoardLargeData.TalkType talkType)
    {
        int index = talkTypeList.FindIndex(m => m == talkType);
        _talkTypePullDown.Select(index);
    }

    /// <summary>
    /// プレイスタイル選択
    /// </summary>
    /// <param name="index"></param>
    private void OnSelectPlayStyle(int index)
    {
        _playStyle = playStyleList[index];
        // The flag passed reflects whether the None style is the one chosen.
        ScoutPulldownUtil.SetPulldownLabelColor(_playStylePullDown, _playStyle == UserAppealBoardLargeData.PlayStyle.None, false);
    }

    /// <summary>
    /// 所属先選択
    /// </summary>
    /// <param name="index"></param>
    private void OnSelectBlock(int index)
    {
        if (index == 0)
        {
            _blockId = null;
            ScoutPulldownUtil.SetPulldownLabelColor(_blockPullDown, true, false);
        }
        else
        {
            // The inverse of the +1 in SetBlockPullDownSelect: index 3 maps to _blockDatas[2].
            _blockId = _blockDatas[index - 1].id;
            ScoutPulldownUtil.SetPulldownLabelColor(_blockPullDown, false, false);
        }
    }

    /// <summary>
    /// アピールタイプ選択
    /// </summary>
    /// <param name="index"></param>
    private void OnSelectTalkType(int index)
    {
        _talkType = talkTypeList[index];
        ScoutPulldownUtil.SetPulldownLabelColor(_talkTypePullDown, _talkType == UserAppealBoardLargeData.TalkType.None, false);
    }

    /// <summary>
    /// 登録・更新ボタン押下
    /// 親に登録処理を依頼（イベント処理の肥大化を防ぐため）
    /// </summary>
    private void OnTapRegister()
    {
        if (_onRegister != null)
        {
            // In input mode the field's current text is read now, since edits in the field do not
            // update _appeal.
            if (_appealInput.enabled)
            {
                _appeal = _appealInput.value;
            }

            _onRegister(_playStyle, _blockId, _talkType, _appeal);
        }
    }

    /// <summary>
    /// アピール文入力画面を開く
    /// </summary>
    private void OnTapAppealLabel()
    {
        var leftButtonParam = new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Cancel);
        var rightButtonParam = new Button.ButtonParams(Button.CommonButtonSpriteName.Change, null, SeId.OK, true);
        // Opens the window with the current _appeal; its confirm callback updates the label and
        // _appeal and then closes the window.
        UserInputLimitMultilineWindow.Open(Localization.instance.Get("scout_appeal_input_title"), _appeal, 150,
            null, false, leftButtonParam, rightButtonParam,
        (text) =>
        {
            SetAppealLabel(text);
            UserInputLimitMultilineWindow.CloseWindow();
        });
    }

}
