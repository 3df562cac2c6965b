/*
 * Shows a window of buttons that each jump to a rank in a ranking, and passes the chosen
 * zero-based sort order to the caller when it closes. Open sends a Param through the scene
 * manager; InitWithParam stores it, and InitAsync applies its colour suffix to the window parts
 * and builds the buttons before it finishes the base load. When an own rank is given, its button
 * sits alone on the first row, and rank buttons follow two per row. Rank buttons are pooled:
 * Format hides them, and GetButton reuses hidden ones before it creates more. The callback runs in
 * OnClose only after a jumper tap.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RankingJumperWindow : WindowSceneRoot
{
  [SerializeField]
  private GameObject _table;

  [SerializeField]
  private RankingJumperButton _ownRankButton;

  [SerializeField]
  private Vector2 _button_offset = Vector2.zero;

  [SerializeField]
  private RankingJumperButton _jumperButtonPrefab;

  private Param _param;

  private List<RankingJumperButton> _buttonList;

  /// <summary>
  /// Set by OnTapJumper and read in OnClose; Init and OnTapClose reset it, so a plain close never
  /// reports a selection.
  /// </summary>
  private bool _isSelect = false;

  private int _selectSortOrder = -1;

  [SerializeField]
  private RelativeScale[] _relativeScales = new RelativeScale[0];

  [SerializeField]
  private UISprite _background;

  [SerializeField]
  private ColorSelector _borderColor;

  [SerializeField]
  private Button _closeButton;

  private const string WINDOW_BORDER_COLOR_NAME = "dialog_border";

  private const string WINDOW_BACKGROUND_SPRITE_NAME = "window_bg_panel";

  private const string CLOSE_BUTTON_SPRITE_NAME = "btn_l";

  private const string CLOSE_SPRITE_NAME = "btn_txt_close";

  private const string JUMPER_BUTTON_SPRITE_NAME = "btn_sort";

  private const string JUMPER_LABEL_FORMAT = "ranking_jumper_label_rank_format";

  private const string OWN_JUMPER_BUTTON_SPRITE_NAME = "btn_sort_long";

  private const string OWN_JUMPER_LABEL = "ranking_jumper_label_my_rank";

  public static void Open(Param param)
  {
    SceneManager.Instance.AddScene<RankingJumperWindow>(null, param);
  }

  public override void Awake()
  {
    base.Awake();
    // as the prefab wired: the close button and the own-rank button
    WireTaps(new GameObject[] { _closeButton.gameObject, _ownRankButton.gameObject }, new string[] { "OnTapClose", "OnTapJumper" });
  }

  public override void Init()
  {
    base.Init();
    _isSelect = false;
    _selectSortOrder = -1;
    // The list is kept across openings, so buttons that Format hid are reused instead of created
    // again.
    if (_buttonList == null) {
      _buttonList = new List<RankingJumperButton>();
    }
  }

  public override void InitWithParam(object sceneParam)
  {
    base.InitWithParam(sceneParam);
    // A param of any other type, or null, leaves _param unchanged.
    if (sceneParam != null && sceneParam is Param) {
      _param = (Param)sceneParam;
    }
  }

  public override void InitAsync(Action onComplete)
  {
    // With no Param, defaults apply: zero rankers, no own rank, no callback, the default colour
    // and the ranks from Obtero.Const.
    if (_param == null)
    {
      _param = new Param();
    }

    string suffix = SpriteNameUtil.GetColorSuffix(_param.colorType);
    _background.spriteName = WINDOW_BACKGROUND_SPRITE_NAME + suffix;
    _borderColor.ColorName = WINDOW_BORDER_COLOR_NAME + suffix;
    _closeButton.SetUp(new Button.ButtonParams(CLOSE_SPRITE_NAME + suffix, null, SeId.Button, false, null, CLOSE_BUTTON_SPRITE_NAME + suffix));

    SetButton(_param.numRankers, _param.ownRankSortOrder, suffix);
    // The base load is finished only after every button is set up and placed.
    base.InitAsync(onComplete);
  }

  public override void Format()
  {
    base.Format();
    // Buttons are hidden and not destroyed, so the next opening can pick them up again through
    // GetButton.
    foreach(RankingJumperButton button in _buttonList) {
      button.gameObject.SetActive(false);
    }
  }

  private void SetButton(int numRankers, int ownRankSortOrder, string suffix)
  {
    int count = 0;
    List<GameObject> buttons = new List<GameObject>();
    // A sort order of -1 or less means there is no own rank to jump to, so that button is hidden.
    if (ownRankSortOrder > -1) {
      _ownRankButton.SetUp(Localization.instance.Get(OWN_JUMPER_LABEL), OWN_JUMPER_BUTTON_SPRITE_NAME, suffix);
      _ownRankButton.SetValue(ownRankSortOrder);
      _ownRankButton.gameObject.SetActive(true);
      buttons.Add(_ownRankButton.gameObject);
      // The own-rank button takes row 0, and count moves on so the rank buttons start at row 1.
      Reposition(count++, buttons);
      buttons.Clear();
    } else {
      _ownRankButton.gameObject.SetActive(false);
    }

    string letter = Localization.instance.Get(JUMPER_LABEL_FORMAT);
    foreach (int index in _param.useRanks) {
      // The loop stops at the first rank above numRankers, so later entries are skipped; with
      // numRankers 50 and useRanks {1, 10, 100, 20}, only 1 and 10 get buttons.
      if (index > numRankers) {
        break;
      }
      RankingJumperButton button = GetButton();
      button.SetUp(string.Format(letter, index), JUMPER_BUTTON_SPRITE_NAME, suffix);
      // The label shows the one-based rank while the value is zero-based: rank 10 jumps to sort
      // order 9.
      button.SetValue(index - 1);
      button.gameObject.SetActive(true);
      buttons.Add(button.gameObject);
      // Rank buttons are placed in pairs; five ranks give rows of 2, 2 and 1.
      if (buttons.Count >= 2) {
        Reposition(count++, buttons);
        buttons.Clear();
      }
    }
    // An odd last button gets a row of its own, centred by Reposition.
    if (buttons.Count > 0) {
      Reposition(count++, buttons);
      buttons.Clear();
    }

    // Scales are worked out again only after every row is placed, so they match the final layout.
    foreach (var scale in _relativeScales) {
      scale.enabled = true;
      scale.CalculateScale();
    }
  }

  private RankingJumperButton GetButton()
  {
    // Find returns null when every pooled button is active, and then a new one is created.
    RankingJumperButton target = _buttonList.Find(m => !m.gameObject.activeSelf);
    return target ?? AddButton();
  }

  private RankingJumperButton AddButton()
  {
    GameObject buttonObject = NGUITools.AddChild(_table, _jumperButtonPrefab.gameObject);
    RankingJumperButton button = buttonObject.GetComponent<RankingJumperButton>();
    // Each new button routes its tap to OnTapJumper, which reads the button's value.
    WireTaps(new GameObject[] { buttonObject }, new string[] { "OnTapJumper" }); // as the prefab wired: each rank button
    _buttonList.Add(button);
    return button;
  }

  private void Reposition(int rowIndex, List<GameObject> buttons) {
    // Rows go down by _button_offset.y per row index, and the row is centred on x: with x spacing
    // 200, two buttons land at -100 and 100, and a single button has zero offset and stays at 0.
    Vector3 position = new Vector3(0, _button_offset.y * rowIndex, 0);
    // The cast truncates, and the halving below is integer division, so odd spacings lose a
    // fraction of a unit.
    int offset = (int)(_button_offset.x * (buttons.Count - 1));
    if (0 < offset) {
      position.x = (offset / 2) * -1;
    }
    foreach(var rowButton in buttons) {
      rowButton.transform.localPosition = position;
      position.x += _button_offset.x;
    }
  }

  private void OnTapJumper(GameObject button) {
    var jumperBuuton = button.GetComponent<RankingJumperButton>();
    // An object with no RankingJumperButton, or one whose value is still -1, is ignored and the
    // window stays open.
    if (jumperBuuton == null || jumperBuuton.GetValue() < 0) {
      return;
    }
    _isSelect = true;
    _selectSortOrder = jumperBuuton.GetValue();
    Close();
  }

  protected override void OnClose() {
    base.OnClose();

    // The callback fires only when a jumper tap closed the window, and it gets the zero-based sort
    // order.
    if (_param != null && _param.onSelect != null && _isSelect) {
      _param.onSelect(_selectSortOrder);
    }
    // Clearing _param means the next opening without a Param falls back to defaults and not to
    // this caller's callback.
    _param = null;
  }

  /// <summary>
  /// The back action behaves like the close button, so no selection is reported.
  /// </summary>
  public override bool TryClose() {
    OnTapClose();
    return true;
  }

  private void OnTapClose() {
    _isSelect = false;
    Close();
  }

  public delegate void OnJumpToDelegate(int targetSortOrer);

  public class Param
  {
    public Param(
      int numRankers = 0,
      int ownRankSortOrder = -1,
      OnJumpToDelegate onSelect = null,
      SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default,
      int[] useRanks = null
    ) {
      this.numRankers = numRankers;
      this.ownRankSortOrder = ownRankSortOrder;
      this.onSelect = onSelect;
      this.colorType = colorType;
      // A null useRanks is replaced by the shared default rank list.
      this.useRanks = useRanks == null ? Obtero.Const.RankingJumperUseRanks : useRanks;
    }

    public int ownRankSortOrder
    {
      get;
      private set;
    }

    public int numRankers
    {
      get;
      private set;
    }

    public SpriteNameUtil.ColorType colorType
    {
      get;
      private set;
    }

    public OnJumpToDelegate onSelect
    {
      get;
      private set;
    }

    public int[] useRanks
    {
      get;
      private set;
    }
  }
}
