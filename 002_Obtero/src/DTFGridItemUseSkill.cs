/*
 * Shows one skill in a grid during a game and decides whether its use button can be pressed. Setup
 * stores a DTFGridItemUseSkillParam, and UpdateParam rebuilds every widget from it: the
 * fixed-skill mark, the stamina-shortage label, the stamina and required-stamina numbers, the
 * carryover debuff icon, the weather icons and the skill icon. The button's state starts from
 * isWorkingSkill and can only be switched off after that, by a fixed skill, too little stamina, a
 * skill id of zero or less, a missing param, or isGrayout. Taps go back through the param's two
 * callbacks: the use button calls clickUse, and detail taps call clickDetail.
 */
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class DTFGridItemUseSkill : DTFGridItemBase
{
    public class DTFGridItemUseSkillParam : GridItemParam
    {
        /// <summary>
        /// Copies each argument into its property and passes null to the base. weatherAttribute is
        /// assigned through its property setter, so the value that gets stored has already gone
        /// through Weather.GetFeatureSwitchAppliedValue.
        /// </summary>
        public DTFGridItemUseSkillParam(GamePlayingInfoData playingInfo, int currentPhase, int skillId, long userGameItemId, bool isWorkingSkill, bool isGrayout, OnSelectDTFGridItemUseSkill clickDetail, OnSelectDTFGridItemUseSkill clickUse, object valReturnWhenClick, WeatherAttribute weatherAttribute) 
            : base(null)
        {
            this.playingInfo = playingInfo;
            this.currentPhase = currentPhase;
            this.skillId = skillId;
            this.userGameItemId = userGameItemId;
            this.isWorkingSkill = isWorkingSkill;
            this.isGrayout = isGrayout;
            this.clickDetail = clickDetail;
            this.clickUse = clickUse;
            this.weatherAttribute = weatherAttribute;
        }

        public OnSelectDTFGridItemUseSkill clickDetail { get; set; }
        public OnSelectDTFGridItemUseSkill clickUse { get; set; }
        public GamePlayingInfoData playingInfo { get; set; }
        public int currentPhase { get; set; }
        public int skillId { get; set; }
        public long userGameItemId { get; set; }
        public bool isWorkingSkill { get; set; }
        public bool isGrayout { get; set; }
        private WeatherAttribute _weatherAttribute;
        /// <summary>
        /// The value goes through Weather.GetFeatureSwitchAppliedValue both when it is stored and
        /// again when it is read.
        /// </summary>
        public WeatherAttribute weatherAttribute
        {
            get
            {
                return Weather.GetFeatureSwitchAppliedValue(_weatherAttribute);
            }
            set
            {
                _weatherAttribute = Weather.GetFeatureSwitchAppliedValue(value);
            }
        }
    }

    [SerializeField] private SkillIcon _skillIcon;
    [SerializeField] private GameObject _fixSprite;
    [SerializeField] private UISprite _staminaIcon;
    [SerializeField] private UISprite _weatherIcon;
    [SerializeField] private UISprite _inactiveWeatherIcon;
    [SerializeField] private UISprite _weatherMatchIcon;
    [SerializeField] private UISprite _shortageLabel;
    [SerializeField] private NumberImage _requiredStamina;
    [SerializeField] private UISprite _carryover;
    [SerializeField] private Button _useButton;
    private DTFGridItemUseSkillParam _param;

    /// <summary>スキルアイコン</summary>
    public SkillIcon skillIcon
    {
        get
        {
            return _skillIcon;
        }
    }

    /// <summary>固定アイコン</summary>
    public GameObject fixSprite
    {
        get
        {
            return _fixSprite;
        }
    }

    public Button useButton
    {
        get
        {
            return _useButton;
        }
    }

    public DTFGridItemUseSkillParam param
    {
        get
        {
            return _param;
        }
    }

    /// <summary>
    /// A plain stored flag. UpdateParam neither reads nor writes it; the button state it works out
    /// is written to _useButton.IsEnabled instead.
    /// </summary>
    private bool _isEnabled;
    /// <summary>ボタン有効</summary>
    public bool IsEnabled
    {
        get
        {
            return _isEnabled;
        }
        set
        {
            _isEnabled = value;
        }
    }

    /// <summary>
    /// Binds the use button to OnClickUseSkill by method name, and separately registers
    /// OnClickDetail with no target object given. _useButton must be assigned on the prefab,
    /// because its gameObject is read here.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // as the prefab wired
        WireTaps(new GameObject[] { _useButton.gameObject }, new string[] { "OnClickUseSkill" });
        WireTaps("OnClickDetail");
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // If Init runs before Setup, _param is still null, so UpdateParam hides the skill icon and
        // leaves the use button disabled.
        base.Init();
        UpdateParam();
    }

    public override void Setup(GridItemParam param)
    {
        base.Setup(param);
        // A param of any other GridItemParam type makes this cast throw. A null param gets through
        // the cast and is then handled by UpdateParam as an empty cell.
        _param = (DTFGridItemUseSkillParam)param;
        UpdateParam();
    }

    /// <summary>
    /// パラメータ更新
    /// </summary>
    public void UpdateParam()
    {
        // Set only when the stamina check finds a shortage. Later it greys out the skill icon's
        // colour through IsColorEnable.
        bool isOverStamina = false;

        // デフォルトではボタン有効にしておく
        bool isEnabled = true;
        // ボタン押下中のスキルだった場合
        if (_param != null)
        {
            // Whether the skill is currently working is the starting value. Every later check in
            // this method can only set it to false, so the button ends up enabled only if no check
            // fails.
            isEnabled = _param.isWorkingSkill;

            // 固定で発動しているスキルは，ボタンを押すことはできない
            if (_fixSprite != null)
            {
                // The mark is hidden first and shown again only if skillId is found in
                // invokedSkillIds. It therefore stays hidden when playingInfo is null or the list
                // does not contain this skill.
                _fixSprite.gameObject.SetActive(false);
                if (_param.playingInfo != null)
                {
                    foreach (int invokedSkillId in _param.playingInfo.invokedSkillIds)
                    {
                        if (invokedSkillId == _param.skillId)
                        {
                            // 固定アイコンを有効にする
                            _fixSprite.gameObject.SetActive(true);
                            isEnabled = false;
                            break;
                        }
                    }
                }
            }

            // Looked up once, so the shortage check and the required-stamina number below use the
            // same GetRequiredStamina(currentPhase) value.
            SkillData skillData = MasterDataManager.GetSkillData(_param.skillId);
            // スキルの所持スタミナが不足してたら
            if (_fixSprite != null && _fixSprite.gameObject.activeSelf == false)
            {
                if (_shortageLabel != null)
                {
                    // Uses a strict greater-than, so having exactly the required stamina is
                    // enough. For example, needing 30 with 30 held passes, and needing 31 with 30
                    // held shows the label and disables the button.
                    if (skillData.GetRequiredStamina(_param.currentPhase) > _param.playingInfo.player.stamina)
                    {
                        _shortageLabel.gameObject.SetActive(true);
                        isEnabled = false;
                        isOverStamina = true;
                    }
                    else
                    {
                        _shortageLabel.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Reached when the skill is fixed or there is no fix sprite, so a fixed skill
                // never shows the shortage label.
                _shortageLabel.gameObject.SetActive(false);
            }


            if (_staminaIcon != null)
            {
                _staminaIcon.spriteName = SpriteNameUtil.GetStaminaIconSpriteName(25, _param.playingInfo.player.stamina);
                _staminaIcon.color = ColorSelector.GetColorByName("white");
            }

            if(_requiredStamina != null)
            {
                _requiredStamina.SetNumber(skillData.GetRequiredStamina(_param.currentPhase));
                _requiredStamina.color = ColorSelector.GetColorByName("white");
            }

            if (_carryover != null)
            {
                if(skillData.carryoverCost > 0)
                {
                    _carryover.gameObject.SetActive(true);
                    // The sprite name is made by appending the cost, so a cost of 2 gives
                    // "icon_debuff_s_lv2". MakePixelPerfect then resizes the widget to that
                    // sprite. A cost of zero or less hides the icon.
                    _carryover.spriteName = "icon_debuff_s_lv" + skillData.carryoverCost;
                    _carryover.MakePixelPerfect();
                }
                else
                {
                    _carryover.gameObject.SetActive(false);
                }
            }

            // Outside the tutorial, the boost applies when the item's weatherAttribute equals the
            // weatherAttribute of the game returned by GetInSessionGameCheckTime. In the tutorial
            // the value stays false here.
            bool isWeatherBoosted = false;
            WeatherAttribute gameWeatherAttribute = WeatherAttribute.None;
            if (MyUserData.Instance.IsInGameTutorial() == false)
            {
                GameItemData gameItemData = MyUserData.Instance.GetUserGameItem(_param.userGameItemId).gameItem;
                GameData gameData = GameServiceGenerated.New().GetState().GetInSessionGameCheckTime();

                isWeatherBoosted = gameItemData.weatherAttribute == gameData.weatherAttribute;
            }

            // 天候ブースト表示更新
            Weather.SetWeatherBoostedIcon(_weatherMatchIcon, isWeatherBoosted);

            // In the tutorial the icon always shows Sunny, passed through the feature switch, and
            // the boosted mark is forced on, replacing the value set just above.
            if (MyUserData.Instance.IsInGameTutorial())
            {
                var tutorial_WeatherAttribute = Weather.GetFeatureSwitchAppliedValue(WeatherAttribute.Sunny);
                Weather.SetWeatherIcon(_weatherIcon, tutorial_WeatherAttribute, Weather.IconSize.Item_60);
                _inactiveWeatherIcon.gameObject.SetActive(false);
                Weather.SetWeatherBoostedIcon(_weatherMatchIcon, true);
            }
            else
            {
                GameItemData userGameItem = MyUserData.Instance.GetUserGameItem(_param.userGameItemId).gameItem;
                // When boosted, the normal icon gets the item's weather sprite and the inactive
                // icon is hidden; when not boosted, it is the other way round.
                var weatherIcon = isWeatherBoosted ? _weatherIcon : _inactiveWeatherIcon;
                Weather.SetWeatherIcon(weatherIcon, userGameItem.itemWeatherAttribute, Weather.IconSize.Item_60);

                var invaildWeather = isWeatherBoosted ? _inactiveWeatherIcon : _weatherIcon;

                invaildWeather.gameObject.SetActive(false);
            }
        }

        // スキルアイコンの更新
        if (_skillIcon != null)
        {
            if (_param != null)
            {
                // A skill id of zero or less is treated as no skill equipped: the icon is hidden
                // and the button is disabled.
                if (_param.skillId > 0)
                {
                    // スキルアイコンを活性化
                    _skillIcon.gameObject.SetActive(true);

                    // 所持スキルのIDを指定してスキルアイコンを更新する
                    _skillIcon.SetData(_param.skillId, _param.isWorkingSkill);

                    // The handler is replaced on every UpdateParam. It checks the fixed mark and
                    // the shortage label at tap time, so it follows the latest refresh and quietly
                    // ignores taps on a fixed skill or one without enough stamina.
                    _skillIcon.OnClickIcon = (skillId) => 
                    { 
                        if (_fixSprite.gameObject.activeSelf == true)
                        {
                            return;
                        }

                        if (_shortageLabel.gameObject.activeSelf == true)
                        {
                            return;
                        }

                        if (_param.clickDetail != null)
                        {
                            _param.clickDetail(this);
                        }
                    };
                }
                else
                {
                    // スキルIDが0の場合は、念のためスキルが装備されていないとみなしてボタンを押せないようにする
                    isEnabled = false; 
                    _skillIcon.IsEnabled = false;
                    _skillIcon.gameObject.SetActive(false);

                }
                // Runs only when a param is present, whether or not the skill id is valid.
                _skillIcon.IsColorEnable = !isOverStamina;
            }
            else
            {
                isEnabled = false;
                _skillIcon.IsEnabled = false;
                _skillIcon.gameObject.SetActive(false);
            }
        }

        // 使用ボタンの更新
        if (_useButton != null)
        {
            // With no param set yet, only isEnabled decides the button state.
            _useButton.IsEnabled = isEnabled && (_param == null || _param.isGrayout == false);
        }
    }

    /// <summary>
    /// スキル詳細をみる
    /// </summary>
    public void OnClickDetail()
    {
        if (_param != null)
        {
            // Passes this item to the param's clickDetail callback. Before Setup it does nothing.
            _param.clickDetail(this);
        }
    }

    /// <summary>
    /// タップしたスキルを使用する(or 使用をキャンセルする)
    /// </summary>
    public void OnClickUseSkill()
    {
        if (_param != null)
        {
            // Passes this item to clickUse; the handler decides whether to use the skill or cancel
            // its use.
            _param.clickUse(this);
        }
    }

    /// <summary>
    /// Both callbacks receive the grid item itself, so a handler can read param and useButton from
    /// it.
    /// </summary>
    public delegate void OnSelectDTFGridItemUseSkill(DTFGridItemUseSkill item);
}
