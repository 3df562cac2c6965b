/*
 * Shows a window with one row of buttons per sort type, one button for each order the type allows,
 * and reports the chosen sort when it closes. Buttons are pooled: Format hides them, and later
 * openings reuse hidden ones before creating more. A button tap keeps a copy of its sort and
 * closes the window. The close button and TryClose close without a choice, and OnClose calls the
 * callback only when a choice was made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Obtero;
using Beltelio;

public class SortMenuWindow : WindowSceneRoot
{
    [SerializeField]
    private SortMenuButton _sortMenuButtonPrefab;

    [SerializeField]
    private GameObject _table;

    [SerializeField]
    private Vector2 _button_offset = Vector2.zero;

    [SerializeField]
    private RelativeScale[] _relativeScales = new RelativeScale[0];

    /// <summary>
    /// 作られているボタンのリスト
    /// </summary>
    private List<SortMenuButton> _buttonList;

    [SerializeField]
    private UISpriteNameColorSuffixChanger _background;

    [SerializeField]
    private ColorSelector _borderColor;

    [SerializeField]
    private Button _closeButton;

    private Param _param;
    private SortUtil.SortInfo _resultSort;
    /// <summary>
    /// Set by a sort button tap and cleared by Init and by the close path; OnClose reads it to
    /// decide whether to report _resultSort.
    /// </summary>
    private bool _isSelectSort;

    public class Param
    {
        public Param(Const.SortType[] types, Action<SortUtil.SortInfo> onSelectSort,
                     SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
        {
            this.types = types;
            this.onSelectSort = onSelectSort;
            this.colorType = colorType;
        }

        public Const.SortType[] types { get; private set; }
        public Action<SortUtil.SortInfo> onSelectSort { get; private set; }
        public SpriteNameUtil.ColorType colorType { get; private set; }
    }

    public static void Open(Param sortParam)
    {
        SceneManager.Instance.AddScene<SortMenuWindow>(null, sortParam);
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the close button
        WireTaps(new GameObject[] { _closeButton.gameObject }, new string[] { "OnTapClose" });
    }

    public override void Init()
    {
        base.Init();

        _isSelectSort = false;

        if (this._buttonList == null)
        {
            this._buttonList = new List<SortMenuButton>();
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _param = (Param)sceneParam;
    }

    public override void InitAsync(Action onComplete)
    {
        if (_param == null)
        {
            return;
        }

        _background.SetColor(_param.colorType);
        var suffix = SpriteNameUtil.GetColorSuffix(_param.colorType);
        _borderColor.ColorName = "dialog_border" + suffix;

        var title = "btn_txt_close" + suffix;
        var btnL = "btn_l" + suffix;
        _closeButton.SetUp(
            new Button.ButtonParams(title, playSound: SeId.Button,
                                    buttonSpriteName: btnL)
        );

        SetButton();

        base.InitAsync(onComplete);
    }

    public override void Format()
    {
        base.Format();
        foreach (SortMenuButton button in _buttonList)
        {
            button.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first hidden pooled button, so buttons hidden by Format are reused; only when
    /// none is hidden is a new one instantiated.
    /// </summary>
    private SortMenuButton GetButton()
    {
        // 使ってないボタンを探す
        SortMenuButton button = _buttonList.Find(m => !m.gameObject.activeSelf);
        if (button != null)
        {
            return button;
        }

        // 足りない分はつくる
        return AddButton();
    }

    private void SetButton()
    {
        for (var i = 0; i < _param.types.Length; ++i)
        {
            var type = _param.types[i];
            var buttons = new List<GameObject>();
            foreach (var order in type.CanUseSortOrders())
            {
                var sort_order = order;
                SortMenuButton button = GetButton();
                button.colorType = _param.colorType;
                button.Setup(type, sort_order, OnTapSort);
                button.gameObject.SetActive(true);
                buttons.Add(button.gameObject);
            }
            // Each row is positioned as soon as its buttons are set up, with the loop index as its
            // row number.
            Reposition(i, buttons);
        }
        // The RelativeScale components are enabled and recalculated after all rows exist, so they
        // measure the finished layout.
        foreach (RelativeScale relativeScale in _relativeScales)
        {
            relativeScale.enabled = true;
            relativeScale.CalculateScale();
        }
    }

    /// <summary>
    /// Rows sit _button_offset.y apart and buttons _button_offset.x apart, centred on x 0. With an
    /// x offset of 200 and two buttons, off_set_x is 200, so the first button starts at -100 and
    /// the second lands at 100. A single button stays at 0.
    /// </summary>
    private void Reposition(int rowIndex, List<GameObject> buttons)
    {
        var offset = new Vector3(0.0f, _button_offset.y * rowIndex, 0.0f);

        var off_set_x = (int)(_button_offset.x * (buttons.Count - 1));
        if (0 < off_set_x)
        {
            // Integer division: a width of 201 starts the row at -100, not -100.5.
            offset.x = off_set_x / 2 * -1;
        }
        foreach (var button in buttons)
        {
            button.transform.localPosition = offset;
            offset.x += _button_offset.x;
        }
    }

    private SortMenuButton AddButton()
    {
        return AddButton(this._buttonList.Count);
    }

    private SortMenuButton AddButton(int index)
    {
        var button = NGUITools.AddChild(this._table, this._sortMenuButtonPrefab.gameObject);
        // The name is the prefab's name plus a three-digit index; index 7 gives the suffix "007".
        button.name = this._sortMenuButtonPrefab.name + string.Format("{0:000}", index);
        SortMenuButton sortmenuButton = button.GetComponent<SortMenuButton>();
        this._buttonList.Add(sortmenuButton);
        return sortmenuButton;
    }

    private void OnTapSort(SortUtil.SortInfo sortInfo)
    {
        // A copy is kept, so the button's own SortInfo is not shared with the callback.
        _resultSort = sortInfo.Clone();
        _isSelectSort = true;

        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (_param != null
            && _param.onSelectSort != null
            && _isSelectSort)
        {
            _param.onSelectSort(_resultSort);
        }

        // Dropping the Param means a later InitAsync without a new InitWithParam builds nothing.
        _param = null;
    }

    /// <summary>
    /// This always takes the close-button path, so it never reports a sort, and it always returns
    /// success.
    /// </summary>
    public override bool TryClose()
    {
        OnTapClose();
        return true;
    }

    private void OnTapClose()
    {
        _isSelectSort = false;
        Close();
    }
}
