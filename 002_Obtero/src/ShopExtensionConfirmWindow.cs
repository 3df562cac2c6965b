/*
 * Confirmation window for selling one user extension for coins. InitWithParam stores the Param and
 * fills in the icon, name, detail, sale price, equipment parameters, up to two skill icons and the
 * decide button from that extension. Tapping decide or close only records _isDecided and closes
 * the window. OnClose then calls onDecided with the extension and a quantity of 1 if the user
 * decided, and does nothing otherwise. Tapping a skill icon pops this window down, opens a skill
 * detail dialog and pops the window back up from that dialog's callback. A character picture
 * starts speaking, with a localized line typed out, once the pop-up has finished opening.
 */
using System;
using UnityEngine;

using Obtero;
using Obtero.Logic;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;


/// <summary>
/// ショップエクステンションウィンドウ類のベースクラス
/// （購入・売却・お渡し交換）
/// 設定は継承先で
/// </summary>
public class ShopExtensionConfirmWindow : WindowSceneRoot
{
    //==============================================================
    public class Param
    {

        public UserExtensionLargeData extension { get; set; }

        public OnDecidedSellDelegate onDecided { get; set; }

        /// <summary>
        /// When true, the decide button shows the blue cancel label instead of a sell label.
        /// </summary>
        public bool isCancel { get; set; }
    }
    /// <summary>
    /// OnClose in this class always passes 1 as requestAmounts.
    /// </summary>
    public delegate void OnDecidedSellDelegate(UserExtensionLargeData extension, int requestAmounts);

    //==============================================================
    [SerializeField] private ItemIcon _itemIcon;
    [SerializeField] private UILabel _itemName;
    [SerializeField] private UILabel _itemDetail;

    [SerializeField] private UISprite _moneyIcon;
    [SerializeField] private NumberImage _value;
    [SerializeField] private PersonalEquipedParameters _equipmentParams;

    /// <summary>
    /// Null when sceneParam was not a Param; SetUp and OnClose then skip their work.
    /// </summary>
    private Param _params;
    private bool _isDecided = false; // trueなら決定した、falseならキャンセルした

    [SerializeField] private TypingText _characterSerifText = null;
    [SerializeField] private CharacterPicture _character = null;

    [SerializeField] private SkillIcon _skillIcon1;
    [SerializeField] private SkillEmpty _skillEmpty1;
    [SerializeField] private SkillIcon _skillIcon2;
    [SerializeField] private SkillEmpty _skillEmpty2;

    [SerializeField] private Button _decideButton;

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the decide and close buttons
        WireTaps(new GameObject[] { _decideButton.gameObject }, new string[] { "OnTapDecide" });
        WireTaps("OnTapClose");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        _params = sceneParam as Param;

        // SetUp runs inside InitWithParam, so the window is filled as soon as its parameters
        // arrive.
        SetUp();
    }

    private void SetUp()
    {
        if (_params != null)
        {
            UserExtensionLargeData extension = _params.extension;

            SetUpCommon(extension);
            SetSkillIcons(extension);

            // SetUpAsSell is virtual, so a subclass can replace the money icon setup while SetUp
            // keeps the same order of calls.
            SetUpAsSell();

            // The button's enabled state comes from canSell alone, while its label depends on
            // isCancel and isLocked.
            SetUpButton(extension.canSell, extension.isLocked, _params.isCancel);
        }
    }

    /// <summary>
    /// ウィンドウのセットアップ共通部分
    /// </summary>
    /// <param name="extension"></param>
    protected virtual void SetUpCommon(UserExtensionLargeData extension = null)
    {
        _itemIcon.SetExtensionData(extension);
        _itemName.text = extension.elementalAttribute.ExtensionName();
        _equipmentParams.SetParameter((FieldingPositionType)MyUserData.Instance.mainPlayer.positionType, extension);
        _itemDetail.text = extension.elementalAttribute.ExtensionExplanation();

        // The price shown is the extension's sale coin value.
        _value.SetNumber(extension.gameItem.extensionSaleCoin.Value);
    }

    /// <summary>
    /// ウィンドウのセットアップ部分 売却設定
    /// </summary>
    protected virtual void SetUpAsSell()
    {
        _moneyIcon.spriteName = "header_coin";
        // MakePixelPerfect resizes the sprite to match the new art after its name is swapped.
        _moneyIcon.MakePixelPerfect();
    }

    private void SetUpButton(bool isEnabled, bool isLocked, bool isCancel)
    {
        string buttonTextId;
        string bgArt;

        // isCancel takes precedence over isLocked: a locked extension opened in cancel mode still
        // gets the blue cancel label. The yellow sell label appears only when neither flag is set.
        if (isCancel)
        {
            buttonTextId = "window-shop_btn_txt_yappari";
            bgArt = "btn_l_blue";
        }
        else if (isLocked)
        {
            buttonTextId = "btn_sub_yellow_txt_error_sell_lock";
            bgArt = "btn_l_yellow";
        }
        else
        {
            buttonTextId = "window-shop_btn_txt_korenishimasu";
            bgArt = "btn_l_yellow";
        }

        // The button is given a null callback; taps reach OnTapDecide through the wiring in Awake.
        _decideButton.SetUp(new Button.ButtonParams(buttonTextId, null, SeId.Button, false, null, bgArt));
        _decideButton.IsEnabled = isEnabled;
    }

    private void SetSkillIcons(UserExtensionLargeData extensionData)
    {
        if (extensionData == null)
        {
            return;
        }

        // There are two slots: slot 0 shows the normal skill and slot 1 the active skill.
        for (int i = 0; i < 2; i++)
        {
            SkillIcon skillIcon = i == 0 ? _skillIcon1 : _skillIcon2;
            SkillEmpty skillEmpty = i == 0 ? _skillEmpty1 : _skillEmpty2;
            SkillData skilldata = i == 0 ? extensionData.normalSkillData : extensionData.activeSkillData;
            // A missing skill counts as id 0, and any id of 0 or below shows the empty placeholder
            // instead of the icon.
            int skillId = skilldata != null ? skilldata.id : 0;

            if (skillId > 0)
            {
                skillEmpty.gameObject.SetActive(false);
                skillIcon.gameObject.SetActive(true);
                skillIcon.SetData(skillId, true, false, WeatherAttribute.None);
                skillIcon.OnClickIcon = 
                (id =>
                {
                    if (popObject != null)
                    {
                        // Clearing _isDecided means that popping down for the skill dialog is
                        // never treated as a decision if OnClose runs.
                        _isDecided = false;
                        popObject.PopDown();
                    }
                    SkillDetailDialogWindow.Param skillParam = new SkillDetailDialogWindow.Param(MyUserData.Instance.mainPlayer.fieldingPositionType,
                                                                                                 MyUserData.Instance.mainPlayer.GetLeagueSyncAbility(),
                                                                                                 id,
                                                                                                 true,
                                                                                                 MyUserData.Instance.mainPlayer.stamina,
                                                                                                 () =>
                                                                                                 {
                                                                                                     // The action passed to the dialog pops this window
                                                                                                     // back up; the null check covers a window that has
                                                                                                     // no popObject.
                                                                                                     if (popObject != null)
                                                                                                     {
                                                                                                         popObject.PopUp();
                                                                                                     }
                                                                                                 },
                                                                                                 false,
                                                                                                 null,
                                                                                                 0,
                                                                                                 null,
                                                                                                 null,
                                                                                                 WeatherAttribute.None,
                                                                                                 true);
                    SceneManager.Instance.AddScene<SkillDetailDialogWindow>(sceneParam: skillParam);

                });
            }
            else
            {
                skillEmpty.gameObject.SetActive(true);
                skillIcon.gameObject.SetActive(false);
            }
        }
    }

    public override void InitAsync (Action onComplete)
	{
        base.InitAsync(onComplete);
    }

    //シーン開場処理=============================================
    public override void Init ()
	{
		base.Init ();
        _character.SetUp(105, CharacterPicture.Size.Large);
	}

    public override void StartScene()
    {
        // The line is cleared before the scene starts, so no old text shows until OnPopupCompleted
        // types the new line.
        _characterSerifText.text = string.Empty;

        base.StartScene();
    }

    //================================================================

    /// <summary>
    /// 「とじる」ボタン
    /// </summary>
    private void OnTapClose()
	{
        // Close and the back key record a cancel, so OnClose calls no callback.
        _isDecided = false;

        Close();
	}


    private void OnTapDecide()
    {
        // Only the flag is set here; the sell callback itself runs from OnClose.
        _isDecided = true;

        Close();
    }

    //================================================================
    //シーン開始終了=================================

    protected override void OnPopupCompleted ()
    {
        base.OnPopupCompleted();

        // Speaking and the typing of the localized sell line both start with the same 0.5 value,
        // and only after the pop-up has finished opening.
        _character.Speak(0.5f);
        _characterSerifText.ChangeText(Localization.instance.Get("shop_extension_confirm_sell_serif"), 0.5f);
    }

    // シーン終了時呼ばれる
    protected override void OnClose ()
    {
        if (_isDecided)
        {
            // The flag is reset before the callback so that a repeated OnClose cannot sell twice;
            // the callback also runs before base.OnClose.
            _isDecided = false;

            //現在の売却の数量を決める
            if (_params != null &&  _params.onDecided != null)
            {
                _params.onDecided(_params.extension, 1);
            }
        }

        base.OnClose();
    }
    //================================================================

    public override void  Format ()
	{
		base.Format ();
	}

    /// <summary>
    /// 戻るボタン
    /// </summary>
    /// <returns></returns>
    public override bool TryClose()
    {
        // The back key behaves like the close button and is always reported as handled.
        this.OnTapClose();

        return true;
    }
}
