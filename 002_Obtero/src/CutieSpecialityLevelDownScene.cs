/*
 * Runs the speciality level down screen: it shows a cutie's specialities, checks whether the
 * selected one may drop one level, and on confirmation asks the server to consume a level down
 * item. InitWithParam stores Param and calls SetUp. SetUp gives OnSelectSpeciality to the detail
 * controller as the tap callback and selects the first speciality with a positive level.
 * OnSelectSpeciality leaves its verdict in _errorReason, which drives the button state, the
 * caption and the dialog OnTapLevelDownButton opens. After a confirmed level down, OnSuccess swaps
 * in the returned cutie data and runs SetUp again.
 */
using Beltelio;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

// スペシャリティ降格シーン
public class CutieSpecialityLevelDownScene : SceneRoot {
  [SerializeField] private CutieListDetailContoller _detailContoller;
  [SerializeField] private SelectEffect _selectEffect;
  [SerializeField] private ShirinkWidthLabel _caption;
  [SerializeField] private CutieSpecialityItem _before;
  [SerializeField] private CutieSpecialityItem _after;
  [SerializeField] private CutieSpecialityLevelDownRequireParam[] _requireValues;
  [SerializeField] private ItemIcon _levelDownItemIcon;
  [SerializeField] private NumberImage _itemAmount;
  [SerializeField] private Button _levelDownButton;
  [SerializeField] private UIAtlas _dialogButtonAtlas;

  /// <summary>
  /// Why a level down is refused; only None enables the button and lets a tap reach the confirm
  /// dialog.
  /// </summary>
  public enum ErrorReason {
    None = 0,
    BottomSpeciality = 1,
    AbilityRange = 2,
    SpecialityNum = 3,
    UseGrowthItem = 4
  }

  /// <summary>
  /// Scene parameter for InitWithParam; userCutieData is replaced with the server's copy after a
  /// successful level down.
  /// </summary>
  public class Param {
    public Param(
      UserUnlockedCutieData unlockData,
      UserCutieLargeData userCutieData,
      CutieData cutieData) {
      this.unlockData = unlockData;
      this.userCutieData = userCutieData;
      this.cutieData = cutieData;
    }

    public UserUnlockedCutieData unlockData { get; set; }

    public UserCutieLargeData userCutieData { get; set; }

    public CutieData cutieData { get; set; }
  }

  /// <summary>
  /// Verdict of the latest OnSelectSpeciality, read again by OnTapLevelDownButton on each tap.
  /// </summary>
  private ErrorReason _errorReason;
  private Param _param;

  private static readonly string explanationTitle = "explanation_board_cutie_speciality_level_down_title";
  private static readonly string explanationName = "speciality_level_down";

  public override void Awake()
  {
    // The header, navigation and footer come with this scene, as its scene file named them.
    relativeScenes = new string[] { "CommonScene" };
    base.Awake();
    // The scene file wired the level down button and filled a require panel for each ability.
    UIButtonMessage m = _levelDownButton.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapLevelDownButton";
    WireTaps("OnTapHelpButton"); // as the scene file wired: the help button
    // Three panels are built from the resource prefab, and each gets ability type i + 1, so index
    // 0 holds enum value 1; the type must be set before OnSelectSpeciality calls their Setup.
    _requireValues = new CutieSpecialityLevelDownRequireParam[3];
    for (int i = 0; i < _requireValues.Length; i++) {
      _requireValues[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("CutieSpecialityLevelDownRequireParam")).GetComponent<CutieSpecialityLevelDownRequireParam>();
      _requireValues[i].abilityType = (CutieAbilityType)(i + 1);
    }
  }

  public override void Init() {
    base.Init();
    // ヘルプ
    ExplanationBoardHelpWindow.OpenFirstTime(TutorialManager.Explanation.CutieLevelDown, Localization.instance.Get(explanationTitle),
                                             explanationName, HelpSectionLargeData.AnchorName.AboutSpecialityLevelDown);
  }

  public override void InitWithParam(object sceneParam) {
    base.InitWithParam(sceneParam);
    // SetUp reads _param's members, so sceneParam must be a Param.
    _param = sceneParam as Param;
    _selectEffect.Select(isSelect: true);
    SetUp();
  }

  // キューティー情報セットアップ
  private void SetUp() {
    // 詳細情報設定
    ShowDetail(_param.unlockData, _param.userCutieData, _param.cutieData);
    // 初期スペシャリティ
    var initSpecialityId = 0;
    // Takes the first id, in the cutie's stored order, whose speciality has a positive level;
    // initSpecialityId stays 0 when none does.
    var specialities = _param.userCutieData.specialityIds;
    foreach (var specialityId in specialities) {
      var speciality = MasterDataManager.GetCutieSpeciality(specialityId);
      if (speciality.level > 0) {
        initSpecialityId = specialityId;
        break;
      }
    }
    // スペシャリティ詳細情報セットアップ
    OnSelectSpeciality(_param.userCutieData, _param.cutieData, initSpecialityId);
  }

  // 詳細情報設定
  private void ShowDetail(UserUnlockedCutieData unlockData, UserCutieLargeData userCutieData, CutieData cutieData) {
    // Taps on the detail controller's speciality items call OnSelectSpeciality with the tapped id.
    _detailContoller.SetUp(unlockData, userCutieData, cutieData,
                           new CutieSpecialityItem.OnTapButton(OnSelectSpeciality));
  }

  // スペシャリティセットアップ
  // <param name="specialityId">スペシャリティID</param>
  private void OnSelectSpeciality(UserCutieLargeData userCutieData, CutieData cutieData, int specialityId) {
    var speciality = MasterDataManager.GetCutieSpeciality(specialityId);
    // Unknown ids and specialities of level 0 or less are ignored, and the screen keeps its
    // previous state.
    if (speciality == null || speciality.level <= 0) return;
    // Each later check overwrites earlier ones, so precedence from lowest to highest is
    // BottomSpeciality, SpecialityNum, UseGrowthItem, AbilityRange.
    _errorReason = ErrorReason.None;
    var unlockSpecialityNum = 0;
    var specialityItems = _detailContoller.specialityItems;
    // Moves the selection marker to the chosen item and counts the items whose speciality has a
    // positive level; the SpecialityNum check below uses this count.
    for (int index = 0; index < specialityItems.Length; index++) {
      var specialityItem = specialityItems[index];
      var itemSpeciality = MasterDataManager.GetCutieSpeciality(specialityItem.specialityId);
      if (specialityItem.specialityId == specialityId) {
        _selectEffect.transform.position = specialityItem.transform.position;
      }
      if (itemSpeciality != null && itemSpeciality.level > 0) {
        unlockSpecialityNum++;
      }
    }
    _before.Setup(userCutieData, cutieData, specialityId,
                  new CutieSpecialityItem.OnTapButton(OpenSpecialityDetail));
    SpecialityData after = null;
    // The target is the entry in the same series whose level is exactly one lower; for a level 1
    // speciality that is a level 0 entry, if the series has one.
    var afterLevel = speciality.level - 1;
    var seriesData = speciality.GetSeriesData();
    for(int i = 0; i < seriesData.specialityIds.Count; i++) {
      var spec = MasterDataManager.GetCutieSpeciality(seriesData.specialityIds[i]);
      if (spec.level == afterLevel) {
        after = spec;
        break;
      }
    }
    if (after != null) {
      _after.Setup(userCutieData, cutieData, after.id,
                   new CutieSpecialityItem.OnTapButton(OpenSpecialityDetail));
    }
    else {
      // Id 0 is passed when no lower entry exists.
      _after.Setup(userCutieData, cutieData, 0,
                   new CutieSpecialityItem.OnTapButton(OpenSpecialityDetail));
      // 分岐先が無い場合はダメ(レベル1が下限)
      _errorReason = ErrorReason.BottomSpeciality;
    }
    // アイテム
    _itemAmount.number = MyUserData.Instance.GetCutieSpecialityLevelDownItemHavingAmount();
    var levelDownItemData = MasterDataManager.GetCutieSpecialityLevelDownItem();
    _levelDownItemIcon.SetCutieUtilityItemData(levelDownItemData);
    // レベル1のスペシャリティは、他に有効なスペシャリティがなければ降格できない
    var inLimit = speciality.level == 1 && unlockSpecialityNum <= 1;
    if (inLimit) {
      _errorReason = ErrorReason.SpecialityNum;
    }
    // 成長ソーマ使用中
    var growthItemData = MyUserData.Instance.userCutieGrowthItemProgress;
    // Any growth item progress with an id set blocks the level down, whichever cutie is shown.
    if (growthItemData != null && growthItemData.cutieGrowthItemId.HasValue) {
      _errorReason = ErrorReason.UseGrowthItem;
    }
    // ステータスチェック
    var validAbilityRange = false;
    // Every panel is set up, even after a match is found; the level down stays allowed only when
    // at least one ability lies outside the speciality's range, as isOutOfRange reports.
    foreach (var requireValue in _requireValues) {
      requireValue.Setup(userCutieData, speciality);
      if (requireValue.isOutOfRange) {
        validAbilityRange = true;
      }
    }
    if (!validAbilityRange) {
      _errorReason = ErrorReason.AbilityRange;
    }
    // OnTapLevelDownButton re-reads _errorReason on tap and explains the refusal in a dialog.
    _levelDownButton.SetIsEnabledWithOption(inIsEnable: _errorReason == ErrorReason.None, changeCollider: false);

    // 見出し
    string message;
    // Three blocking reasons share one caption, the growth item case has its own, and None shows
    // the normal caption.
    switch(_errorReason) {
    case ErrorReason.BottomSpeciality:
    case ErrorReason.AbilityRange:
    case ErrorReason.SpecialityNum:
      message = Localization.instance.Get("cutie_level_down_caption_cant");
      break;
    case ErrorReason.UseGrowthItem:
      message = Localization.instance.Get("cutie_level_down_caption_growth");
      break;
    default:
      message = Localization.instance.Get("cutie_level_down_caption");
      break;
    }
    _caption.text = message;
  }

  // スペシャリティの詳細ポップアップを開く
  private void OpenSpecialityDetail(UserCutieLargeData userCutieData, CutieData cutieData, int specialityId) {
    // Opened for taps on the before and after items.
    var param = new CutieSpecialityDetailDialogWindow.Param(userCutieData, cutieData, specialityId);
    SceneManager.Instance.AddScene<CutieSpecialityDetailDialogWindow>(sceneParam: param);
  }

  // 「降等する」ボタンが押された
  public void OnTapLevelDownButton() {
    Debug.Log("Error:" + _errorReason);
    // Each blocking reason maps to its own message, all under one title with a single close
    // button.
    if (_errorReason != ErrorReason.None) {
      // 何かエラーが出ている
      string message = string.Empty;
      switch (_errorReason) {
        case ErrorReason.AbilityRange:
          message = Localization.instance.Get("cutie_level_down_error_message_range");
          break;
        case ErrorReason.BottomSpeciality:
          message = Localization.instance.Get("cutie_level_down_error_message_cant");
          break;
        case ErrorReason.SpecialityNum:
          message = Localization.instance.Get("cutie_level_down_error_message_num");
          break;
        case ErrorReason.UseGrowthItem:
          message = Localization.instance.Get("cutie_level_down_error_message_growth");
          break;
      }
      var title = Localization.instance.Get("cutie_level_down_error_title");
      DialogWindow.Open(title, message,
                        new Button.ButtonParams(Button.CommonButtonSpriteName.ClosePink, null,
                                                SeId.Button, labelAtlas: _dialogButtonAtlas,
                                                buttonSpriteName: "btn_l_pink",
                                                buttonAtlas: _dialogButtonAtlas),
                        colorType: SpriteNameUtil.ColorType.Pink);
      return;
    }

    // アイテムが足りない場合はダメ
    if (MyUserData.Instance.GetCutieSpecialityLevelDownItemHavingAmount() <= 0) {
      var itemName = string.Empty;
      var spec = MasterDataManager.GetCutieSpecialityLevelDownItem();
      if (spec != null) {
        itemName = spec.GetName();
      }
      var message = string.Format(Localization.instance.Get("cutie_level_down_error_message_item"), itemName);
      var title = Localization.instance.Get("cutie_level_down_error_title");
      DialogWindow.Open(title, message,
                        new Button.ButtonParams(Button.CommonButtonSpriteName.ClosePink, null,
                                                SeId.Button, labelAtlas: _dialogButtonAtlas,
                                                buttonSpriteName: "btn_l_pink",
                                                buttonAtlas: _dialogButtonAtlas),
                        new Button.ButtonParams("btn_txt_shop_pink", () => {
                          ShopOtherScene.OpenOther(ItemListSceneBase.ListType.CutieItem);
                        }, SeId.OK, labelAtlas: _dialogButtonAtlas, buttonSpriteName: "btn_l_pink",
                                                buttonAtlas: _dialogButtonAtlas),
                        colorType: SpriteNameUtil.ColorType.Pink);

      return;
    }

    // Names come from the ids now shown in the before and after items, so the dialog names the
    // pair the level down will use.
    var beforeSpeciality = MasterDataManager.GetCutieSpeciality(_before.specialityId);
    var afterSpeciality = MasterDataManager.GetCutieSpeciality(_after.specialityId);
    var confirmMessage = string.Format(Localization.instance.Get("cutie_level_down_confirm_message"),
                                 beforeSpeciality.GetName(), afterSpeciality.GetName());
    var confirmTitle = Localization.instance.Get("cutie_level_down_dialog_title");
    DialogWindow.Open(confirmTitle, confirmMessage,
                      new Button.ButtonParams("btn_sub_txt_speciality_level_down_cancel", null,
                                              SeId.Cancel, labelAtlas: _dialogButtonAtlas,
                                              buttonSpriteName: "btn_l_pink",
                                              buttonAtlas: _dialogButtonAtlas),
                      new Button.ButtonParams("btn_sub_txt_speciality_level_down",
                                              LevelDownSpeciality, SeId.OK, true,
                                              buttonAtlas: _dialogButtonAtlas),
                      isDelayButtonEvent: true, // the level down runs once this dialog has closed, so its result dialog is not the closing one
                      note: Localization.instance.Get("cutie_level_down_confirm_note"),
                      colorType: SpriteNameUtil.ColorType.Pink);
  }

  // スペシャリティを降格する
  public void LevelDownSpeciality() {
    // Without master data for the level down item, no request is sent.
    var itemData = MasterDataManager.GetCutieSpecialityLevelDownItem();
    if (itemData == null) return;
    // Sends the cutie id, the before speciality id and the item id; failures go to the system
    // error handler, and OnSuccess is not called.
    CutieServiceGenerated.New().UtilityItemConsume(_param.userCutieData.id, _before.specialityId,
                                          itemData.id, OnSuccess, (Metadata meta) => {
                                            SystemMessageManager.Instance.HandleError(meta);
                                          });
  }

  // 成功
  private void OnSuccess(SpecialityUpdateInfoData specialityUpdateInfo, UserCutieLargeData userCutie) {
    string message = string.Empty;
    // The message stays empty when the returned after id has no master entry.
    var after = MasterDataManager.GetCutieSpeciality(specialityUpdateInfo.afterSpecialityId);
    if (after != null) {
      message = string.Format(Localization.instance.Get("cutie_level_down_result_message"), after.GetName());
    }
    var title = Localization.instance.Get("cutie_level_down_dialog_title");
    DialogWindow.Open(title, message,
                      new Button.ButtonParams(Button.CommonButtonSpriteName.ClosePink, null,
                                              SeId.Button, labelAtlas: _dialogButtonAtlas,
                                              buttonSpriteName: "btn_l_pink",
                                              buttonAtlas: _dialogButtonAtlas),
                      null, () => {
                        // 再セットアップ
                        _param.userCutieData = userCutie;
                        // SetUp selects the first positive-level speciality again, so the new one
                        // is reselected afterwards when its level is positive; a level 0 result
                        // keeps SetUp's choice.
                        SetUp();
                        // 次のアイテムを表示
                        if (after != null && after.level > 0) {
                          OnSelectSpeciality(_param.userCutieData, _param.cutieData, after.id);
                        }
                      },
                      colorType: SpriteNameUtil.ColorType.Pink);
  }

  // ヘルプボタンが押された
  public void OnTapHelpButton() {
    ExplanationBoardHelpWindow.Open(Localization.instance.Get(explanationTitle),
                                    explanationName, HelpSectionLargeData.AnchorName.AboutSpecialityLevelDown);
  }

  public override BgmId bgmId { get { return BgmId.Cutie; } }

  public override string GetHeader() {
    return string.Empty;
  }

  public override bool triggerGC { get { return true; } }

  protected override CommonScene.NaviType GetNaviType() {
    return CommonScene.NaviType.OnlyBack;
  }

  public override CommonScene.NaviTab GetNaviTab() {
    return CommonScene.NaviTab.MyPage;
  }

  /// <summary>
  /// Falls back to the my page scene when there is no previous scene to return to.
  /// </summary>
  public override void OnGlobalNaviBack() {
    if (!SceneManager.Instance.BackScene()) {
      SceneManager.Instance.ChangeScene<MyPageScene>();
    }
  }

  public override SpriteNameUtil.ColorType GetSystemMessageDialogColor() {
    return SpriteNameUtil.ColorType.Pink;
  }
}
