using System;
using System.Collections;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class SkillDetailDialogWindow : WindowSceneRoot
{
    /// <summary>
    /// Arguments for the dialog; the two constructors differ only in taking a skill id looked up in
    /// master data or an already loaded SkillData.
    /// </summary>
    public class Param
    {
        public Param(
            FieldingPositionType positionType,
            AbilityEntity ability,
            int skillId,
            bool isShowParameter,
            int currentStamina = 0,
            Action onClose = null,
            bool showExecuteButton = false,
            Action onExecute = null,
            int phase = 0,
            GamePlayingInfoData playingInfo = null,
            GamePlayerData gamePlayerData = null,
            WeatherAttribute weatherAttribute = WeatherAttribute.None,
            bool isShowStaminaIcon = true)
        {
            this.positionType = positionType;
            this.ability = ability;
            // If the id has no master entry this may leave skillData null, and CoSetup then leaves
            // every view untouched.
            this.skillData = Obtero.Common.MasterDataManager.GetSkillData(skillId);
            this.isShowParameter = isShowParameter;
            this.showExecuteButton = showExecuteButton;
            this.onClose = onClose;
            this.onExecute = onExecute;
            this.phase = phase;
            this.currentStamina = currentStamina;
            this.playingInfo = playingInfo;
            this.gamePlayerData = gamePlayerData;
            this.weatherAttribute = weatherAttribute;
            this.isShowStaminaIcon = isShowStaminaIcon;
        }

        public Param(
            FieldingPositionType positionType,
            AbilityEntity ability,
            SkillData skillData,
            bool isShowParameter,
            int currentStamina = 0,
            Action onClose = null,
            bool showExecuteButton = false,
            Action onExecute = null,
            int phase = 0,
            GamePlayingInfoData playingInfo = null,
            GamePlayerData gamePlayerData = null,
            WeatherAttribute weatherAttribute = WeatherAttribute.None,
            bool isShowStaminaIcon = true)
        {
            this.positionType = positionType;
            this.ability = ability;
            this.skillData = skillData;
            this.isShowParameter = isShowParameter;
            this.showExecuteButton = showExecuteButton;
            this.onClose = onClose;
            this.onExecute = onExecute;
            this.phase = phase;
            this.currentStamina = currentStamina;
            this.playingInfo = playingInfo;
            this.gamePlayerData = gamePlayerData;
            this.weatherAttribute = weatherAttribute;
            this.isShowStaminaIcon = isShowStaminaIcon;
        }

        public FieldingPositionType positionType { get; protected set; }
        public AbilityEntity ability { get; protected set; }
        public SkillData skillData { get; protected set; }
        public int phase { get; protected set; }
        public int currentStamina { get; protected set; }
        /// <summary>
        /// Parameter rows are shown only when this is true and ability is non-null, because
        /// SetupParameter reads values from ability.
        /// </summary>
        public bool isShowParameter { get; protected set; }
        public bool showExecuteButton { get; protected set; }
        public Action onClose { get; protected set; }
        public Action onExecute { get; protected set; }
        public GamePlayingInfoData playingInfo { get; protected set; }
        public GamePlayerData gamePlayerData { get; protected set; }
        public WeatherAttribute weatherAttribute { get; protected set; }
        public bool isShowStaminaIcon { get; protected set; }
    }

    [SerializeField]
    private UISprite _background;

    [SerializeField]
    private UISprite _headerLine;

    [SerializeField]
    private UISprite _playerTypeIcon;

    [SerializeField]
    private UISprite _actionTypeSprite;

    [SerializeField]
    private UISprite _carryoverCostSprite;

    [SerializeField]
    private GameObject _costRoot;

    [SerializeField]
    private UISprite _staminaIcon;

    [SerializeField]
    private NumberImage _cost;

    [SerializeField]
    private UISprite _weatherIcon;

    [SerializeField]
    private UISprite _weatherBoostIcon;

    [SerializeField]
    private ShirinkWidthLabel _name;

    [SerializeField]
    private GameObject _lvRoot;

    [SerializeField]
    private NumberImage _lvValue;

    [SerializeField]
    private NumberImage _lvValueShadow;

    [SerializeField]
    private UILabel _effectLabel;

    [SerializeField]
    private UILabel _situationLabel;

    [SerializeField]
    private UISprite _contentBackground;

    [SerializeField]
    private GameObject _parameterRoot;

    [SerializeField]
    private List<SkillCondParameter> _parameters;

    [SerializeField]
    private UISprite _parameterLine;

    [SerializeField]
    private UITable _buttonTable;

    [SerializeField]
    private Button _closeButton;
    public Button closeButton { get { return _closeButton; } }

    [SerializeField]
    private Button _executeButton;
    public Button executeButton { get { return _executeButton; } }

    // スタミナアイコンのサイズ
    private static readonly int _staminaIconSize = 25;

    // 効果説明テキスト部分の最大サイズ
    private static readonly Vector2 _effectTextLimitSize = new Vector2(490.0f, 350.0f);
    // 効果説明に対する行間調整率
    private static readonly int _effectTextSpacingYRatio = 117;
    // 適正条件テキストのオーバー時のサイズ
    private static readonly Vector2 _effectLimitedSituationLimitSize = new Vector2(389.0f, 182.0f);
    // 適正条件テキストの最大サイズ
    private static readonly Vector2 _situationLimitSize = new Vector2(389.0f, 350.0f);
    // 適正条件テキストの最小サイズ
    private static readonly int _situationLimitMinHeight = 92;

    // 行間上限値
    private static readonly int _spacingLimit = 5;
    // ウィンドウ全体の最小サイズ
    private static readonly int _contentBackgroundMinSize = 275;
    // ウィンドウ全体のパディングサイズ
    private static readonly int _backgroundOffset = 56;

    // コスト表示時の消費スタミナ表示位置
    private static readonly Vector3 _viewCostCarryoverPosition = new Vector3( -169.0f, -2.0f, 0.0f);
    // コスト非表示時の消費スタミナ表示位置
    private static readonly Vector3 _hideCostCarryoverPosition = new Vector3( -48.0f, -2.0f, 0.0f);
    // コスト表示時の発動タイミング表示位置
    private static readonly Vector3 _viewCostActionTypePosition = new Vector3( -166.0f, -1.0f, 0.0f);
    // コスト非表示時の発動タイミング表示位置
    private static readonly Vector3 _hideCostActionTypePosition = new Vector3( -46.0f, -1.0f, 0.0f);

    // コスト表示・消費スタミナ表示時の発動タイミング表示位置
    private static readonly Vector3 _viewCostAndCarryoverActionTypePosition = new Vector3( -272.0f, -1.0f, 0.0f);
    // コスト非表示・消費スタミナ表示時の発動タイミング表示位置
    private static readonly Vector3 _hideCostAndCarryoverActionTypePosition = new Vector3( -146.0f, -1.0f, 0.0f);

    /// <summary>
    /// Set in InitWithParam and cleared in Format; a sceneParam of any other type leaves this null
    /// and the dialog empty.
    /// </summary>
    private Param _param;
    /// <summary>
    /// Chosen by whichever button closed the dialog and run once in OnClose, so close and execute
    /// callbacks never both fire.
    /// </summary>
    private Action _onCloseAction;

    public override void Awake()
    {
        base.Awake();
        // The four ability rows a position asks for, as the scene file filled them.
        while (_parameters.Count < 4) _parameters.Add(Instantiate(Resources.Load<SkillCondParameter>("SkillCondParameter"), _parameterRoot.transform));
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _onCloseAction = null;
        _param = sceneParam as Param;
    }

    public override void StartScene()
    {
        base.StartScene();
        StartCoroutine(CoSetup());
    }

    private IEnumerator CoSetup()
    {
        // Waits one frame so the NGUI labels and sprites are ready before their heights are read
        // for layout.
        yield return 0;

        if (_param != null)
        {
            // スキルメイン
            SkillData skill = _param.skillData;
            if (skill != null)
            {
                // 適正パラメータ
                if (_param.isShowParameter && _param.ability != null)
                {
                    // 適正パラメータ表示
                    _parameterRoot.gameObject.SetActive(true);
                    SetupParameter();
                }
                else
                {
                    // 適正パラメータ非表示
                    _parameterRoot.gameObject.SetActive(false);
                }

                // 天候のセットアップ
                WeatherAttribute currentWeatherAttribute = _param.weatherAttribute;
                // With no state or no selected game the weather is forced to None, so no boost
                // shows outside a match.
                var state = GameServiceGenerated.New().GetState();
                if (state == null ||
                    state.selectedGame == null)
                {
                    //試合中で無い場合はアイコンを表示しない
                    currentWeatherAttribute = WeatherAttribute.None;
                    Weather.SetWeatherBoostedIcon(_weatherBoostIcon, false);
                }
                else if (_param.weatherAttribute == state.selectedGame.data.weatherAttribute)
                {
                    Weather.SetWeatherBoostedIcon(_weatherBoostIcon, true);
                    _weatherIcon.color = Color.white;
                }
                else
                {
                    Weather.SetWeatherBoostedIcon(_weatherBoostIcon, false);
                    _weatherIcon.color = Color.gray;
                }

                // 1回目のチュートリアル中に限り晴れ固定にしている
                if (MyUserData.Instance.IsInGameTutorial())
                {
                    currentWeatherAttribute = WeatherAttribute.Sunny;
                    Weather.SetWeatherBoostedIcon(_weatherBoostIcon, true);
                    _weatherIcon.color = Color.white;
                }
                Weather.SetWeatherIcon(_weatherIcon, currentWeatherAttribute, Weather.IconSize.Item_60);

                _name.text = skill.name;

                if (skill.level.HasValue)
                {
                    _lvRoot.SetActive(true);
                    _lvValue.SetNumber(skill.level.Value);
                    _lvValueShadow.SetNumber(skill.level.Value);
                }
                else
                {
                    _lvRoot.SetActive(false);
                }

                // 持ち越しコスト
                if(0 < skill.carryoverCost)
                {
                    _carryoverCostSprite.gameObject.SetActive(true);
                    // The sprite name is built from the cost number, so each carryover value in
                    // use needs a matching "icon_debuff_lv" sprite.
                    _carryoverCostSprite.spriteName = "icon_debuff_lv"+skill.carryoverCost.ToString();
                    _carryoverCostSprite.MakePixelPerfect();
                }
                else
                {
                    _carryoverCostSprite.gameObject.SetActive(false);
                }

                // スタミナ関連のセットアップ
                if (0 <= _param.phase && skill.actionType == SkillActionType.Active)
                {
                    // 持ち越しコストを表示している場合
                    if(0 < skill.carryoverCost)
                    {
                        // With carryover shown, the action-type label moves further left so it
                        // leaves room for the carryover icon beside the cost.
                        _actionTypeSprite.transform.localPosition = _viewCostAndCarryoverActionTypePosition;
                        _carryoverCostSprite.transform.localPosition = _viewCostCarryoverPosition; 
                    }
                    else
                    {
                        _actionTypeSprite.transform.localPosition = _viewCostActionTypePosition;
                    }

                    _costRoot.gameObject.SetActive(true);
                    _cost.SetNumber(skill.GetRequiredStamina(_param.phase));

                    if (_param.isShowStaminaIcon)
                    {
                        _staminaIcon.gameObject.SetActive(true);
                        _staminaIcon.spriteName = SpriteNameUtil.GetStaminaIconSpriteName(_staminaIconSize, _param.currentStamina);
                        _staminaIcon.MakePixelPerfect();
                    }
                    else
                    {
                        _staminaIcon.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // 持ち越しコストを表示している場合
                    if(0 < skill.carryoverCost)
                    {
                        _actionTypeSprite.transform.localPosition = _hideCostAndCarryoverActionTypePosition;
                        _carryoverCostSprite.transform.localPosition = _hideCostCarryoverPosition;
                    }
                    else
                    {
                        _actionTypeSprite.transform.localPosition = _hideCostActionTypePosition;
                    }

                    _costRoot.gameObject.SetActive(false);
                }

                // Sprite names come from the lowercased enum names, so renaming an enum value
                // needs matching atlas sprites.
                string skillBgSpriteName = skill.actionType.ToString().ToLower();
                _background.spriteName = "skillwindow_frame_" + skillBgSpriteName;
                _headerLine.spriteName = "skillwindow_frame_line_2_" + skillBgSpriteName;
                _actionTypeSprite.spriteName = "skillwindow_frame_name_" + skillBgSpriteName;
                _parameterLine.spriteName = "skillwindow_frame_line_1_" + skillBgSpriteName;
                _playerTypeIcon.spriteName = "skillwindow_type_" + skill.playerType.ToString().ToLower();

                _background.MakePixelPerfect();
                _headerLine.MakePixelPerfect();
                _actionTypeSprite.MakePixelPerfect();
                _parameterLine.MakePixelPerfect();
                _playerTypeIcon.MakePixelPerfect();

                // NGUI colour tags wrap the text; "[-]" closes the colour so it does not spill
                // into later text.
                string effectString = "[440000]";
                if (skill.effectText != null && skill.effectText.Length > 0)
                {
                    effectString += skill.effectText;
                }
                else
                {
                    effectString += Localization.instance.Get("skill_unless_otherwise_specified_situation");
                }
                effectString += "[-]";
                _effectLabel.text = effectString;

                string situationString = "[000033]";
                if (skill.situationText != null && skill.situationText.Length > 0)
                {
                    situationString += skill.situationText;
                }
                else
                {
                    situationString += Localization.instance.Get("skill_unless_otherwise_specified_situation");
                }
                situationString += "[-]";
                _situationLabel.text = situationString;

                // Line spacing grows by 2 for each 117 px of label height and is capped at 5; for
                // example, a height of 300 gives (300/117)*2 = 4.
                int spacingY = (_effectLabel.height / _effectTextSpacingYRatio) * 2;
                _effectLabel.spacingY = (spacingY < _spacingLimit) ? spacingY : _spacingLimit;

                // サイズ調整をする前に、1行ずつに分けたときに高さが足りない場合は行間調整
                while (_situationLabel.height < _situationLimitMinHeight)
                {
                    _situationLabel.text += "\n";
                }

                // サイズ調整
                // ●効果説明を変更する必要がある場合
                // 効果説明オーバー
                // 適正条件オーバー
                // (最優先で効果説明を小さくする、次に適性条件を小さくする)
                // 
                // ●効果説明を変更する必要がない場合
                // 適正条件オーバー
                if (_effectLabel.height > _effectTextLimitSize.y)
                {
                    _effectLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                    _effectLabel.width = (int)_effectTextLimitSize.x;
                    _effectLabel.height = (int)_effectTextLimitSize.y;

                    if (_situationLabel.height > _effectLimitedSituationLimitSize.y)
                    {
                        _situationLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                        _situationLabel.width = (int)_effectLimitedSituationLimitSize.x;
                        _situationLabel.height = (int)_effectLimitedSituationLimitSize.y;
                    }
                }
                else if (_situationLabel.height > _situationLimitSize.y)
                {
                    _situationLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                    _situationLabel.width = (int)_situationLimitSize.x;
                    _situationLabel.height = (int)_situationLimitSize.y;
                }

                // The frame height is the sum of both labels plus 56 px padding, and never less
                // than 275.
                int contentBackgroundSize = _effectLabel.height + _situationLabel.height + _backgroundOffset;
                _contentBackground.height = (contentBackgroundSize < _contentBackgroundMinSize) ? _contentBackgroundMinSize : contentBackgroundSize;

                // 決定ボタンのセットアップを行う
                if (_param.showExecuteButton)
                {
                    bool isShowExecuteButton = true;
                    string executeButtonText = "skillwindow_btn_txt";
                    string executeButtonColor = "btn_l_priority";
                    FieldingPositionType positionType = _param.positionType;

                    // スタミナチェック
                    if (_param.phase >= 0)
                    {
                        int staminaValue = skill.GetRequiredStamina(_param.phase);
                        if (_param.currentStamina < staminaValue)
                        {
                            //　スタミナが足りない
                            executeButtonText = "skillwindow_btn_txt_error1";
                            isShowExecuteButton = false;
                        }
                    }

                    // 守備位置チェック
                    if (!skill.playerType.CanUse(positionType))
                    {
                        executeButtonText = "skillwindow_btn_txt_error2";
                        isShowExecuteButton = false;
                    }

                    if (_param.playingInfo != null)
                    {
                        // The skill is blocked if it has already been invoked, or if an invoked
                        // skill with the same codeId has a higher level.
                        foreach (int invokedSkillId in _param.playingInfo.invokedSkillIds)
                        {
                            // 実行可否チェック
                            if (invokedSkillId == skill.id)
                            {
                                // SkillIdが同じなら使えない
                                isShowExecuteButton = false;
                                break;
                            }
                            else
                            {
                                SkillData invokedSkill = Obtero.Common.MasterDataManager.GetSkillData(invokedSkillId);
                                if (invokedSkill != null)
                                {
                                    // CodeIDが同じで既に発動しているSkillのほうがLevelが上なら使えない
                                    if (skill.codeId == invokedSkill.codeId &&
                                        invokedSkill.level > skill.level)
                                    {
                                        isShowExecuteButton = false;
                                        break;
                                    }
                                }
                            }
                        }

                        // A remaining count of zero or less blocks use even when no invoked skill
                        // conflicts.
                        if (_param.playingInfo.GetInvokableRemainSkillCount() <= 0)
                        {
                            // 残りスキル実行可能回数で使えない
                            isShowExecuteButton = false;
                        }
                    }

                    // The player-type check on gamePlayerData can only switch the button off,
                    // never back on.
                    if (isShowExecuteButton &&
                        _param.gamePlayerData != null)
                    {
                        isShowExecuteButton = skill.playerType.CanUse(_param.gamePlayerData);
                    }

                    // チュートリアル時の演出
                    if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
                    {
                        executeButtonText = "skillwindow_btn_txt";

                        FirstTutorialState st = TutorialServiceGenerated.New().GetFirstTutorialState();
                        // 使われた後は表示しない
                        isShowExecuteButton = !st.usedSkillPhaseFour;
                    }

                    //Buttonセットアップ
                    _executeButton.gameObject.SetActive(true);
                    _executeButton.SetUp(new Button.ButtonParams(executeButtonText, null, SeId.Button, buttonSpriteName: executeButtonColor));
                    // The button stays visible but is disabled, so its text can show why the skill
                    // can't be used.
                    _executeButton.IsEnabled = isShowExecuteButton;
                }
                else
                {
                    _executeButton.gameObject.SetActive(false);
                }
            }
        }

        _buttonTable.Reposition();
    }

    /// <summary>
    /// Puts the labels back to ResizeHeight and clears their text. Without this, the ShrinkContent
    /// sizes would carry over into the next reuse of the dialog.
    /// </summary>
    public override void Format()
    {
        _onCloseAction = null;
        _param = null;

        if (_effectLabel != null)
        {
            _effectLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _effectLabel.text = string.Empty;
            _situationLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _situationLabel.text = string.Empty;
        }

        base.Format();
    }

    private void SetupParameter()
    {
        if (_param == null) return;

        SkillData skillData = _param.skillData;
        AbilityEntity ability = _param.ability;
        FieldingPositionType positionType = _param.positionType;

        if (skillData != null)
        {
            SkillAbilityConditionData conditionData = skillData.GetSkillAbilityConditionData();

            // positionによって取得すべきAbilityが違う
            AbilityType[] abilities = positionType.GetAbilityTypeList();
            // Rows match the position's ability list by index, so _parameters must hold at least
            // as many entries as that list.
            for (int index = 0; index < abilities.Length; index++)
            {
                AbilityType ablityType = abilities[index];

                // -1 marks an ability with no requirement; it is always treated as satisfied and
                // shown as "---".
                int needAbilityValue = -1;
                bool isSatisfied = false;
                if (conditionData != null)
                {
                    int? condValue = conditionData.GetAbility(ablityType);
                    if (condValue.HasValue)
                    {
                        int ablityValue = ability.GetAbilityValue(ablityType);
                        isSatisfied = (ablityValue >= condValue.Value);

                        needAbilityValue = condValue.Value;
                    }
                    else
                    {
                        // この能力のパラメータはそもそも不要なので、隠しても良いのかもしれないが今回は 「---」 で表現しておく
                        needAbilityValue = -1;
                        isSatisfied = true;
                    }
                }
                else
                {
                    // この能力のパラメータはそもそも不要なので、隠しても良いのかもしれないが今回は 「---」 で表現しておく
                    needAbilityValue = -1;
                    isSatisfied = true;
                }

                // 各Viewへセットアップ
                _parameters[index].SetStatus(ablityType, needAbilityValue, isSatisfied);
            }
        }
    }

    public override bool TryClose()
    {
        // Once usedSkillPhaseTwo is set in the first tutorial game, back/close is refused and the
        // dialog stays open.
        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
        {
            FirstTutorialState st = TutorialServiceGenerated.New().GetFirstTutorialState();
            if (st.usedSkillPhaseTwo)
            {
                // メニューに進んだ後は通常閉じられないように
                return false;
            }
        }

        OnTapClose();
        return true;
    }

    private void OnTapExecute()
    {
        if (_param != null)
        {
            _onCloseAction = _param.onExecute;
        }
        Close();
    }

    private void OnTapClose()
    {
        if (_param != null)
        {
            _onCloseAction = _param.onClose;
        }
        Close();
    }

    protected override void OnClose()
    {
        if (_onCloseAction != null)
        {
            // The action is cleared after it runs, so it is invoked at most once.
            _onCloseAction();
            _onCloseAction = null;
        }

        base.OnClose();
    }
}
