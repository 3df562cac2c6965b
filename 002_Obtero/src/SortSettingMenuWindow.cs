/*
 * Lets the user pick a sort type and an ascending or descending order separately, then reports the
 * pick when the sort button closes the window. Each opening works on a copy of the default sort.
 * The type buttons and the two order buttons write into that copy and disable the button of the
 * current choice. Type buttons are pooled: Format hides them, and later openings reuse hidden ones
 * first. Closing by the close button or TryClose reports nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Obtero;

public class SortSettingMenuWindow : WindowSceneRoot
{
    [SerializeField]
    private UISpriteNameColorSuffixChanger _background;

    [SerializeField]
    private UIGrid _sortTypeButtonsRoot;

    [SerializeField]
    private GameObject _sortMenuButtonPrefab;

    [SerializeField]
    List<RelativeScale> _relativeScaleList = new List<RelativeScale>();

    [SerializeField]
    private ToggleSelectButton _sortOrderAscendingButton;

    [SerializeField]
    private ToggleSelectButton _sortOrderDescendingButton;

    [SerializeField]
    private Button _closeButton;

    private Param _windowParam;

    private List<SortSettingMenuButton> _sortButtonList;
    private SortUtil.SortInfo _currentSortInfo;
    /// <summary>
    /// True only after the sort button is tapped; OnClose reads it to decide whether to call
    /// onTapSort.
    /// </summary>
    private bool _isSortRun;

    public class Param
    {
        public delegate void OnTapSortButton(SortUtil.SortInfo sortInfo);

        /// <summary>
        /// When defaultSort is null, sortTypes must hold at least one type, because the default
        /// becomes its first type, descending.
        /// </summary>
        public Param(Const.SortType[] sortTypes, OnTapSortButton onTapSort, SortUtil.SortInfo defaultSort = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
        {
            this.sortTypes = sortTypes;
            this.onTapSort = onTapSort;
            this.colorType = colorType;

            if (defaultSort != null)
            {
                this.defaultSort = defaultSort;
            }
            else
            {
                // defaulSortがnullならデフォルトのソートで初期化。
                this.defaultSort = new SortUtil.SortInfo(this.sortTypes[0], Const.SortOrder.Descending);
            }
        }

        public Const.SortType[] sortTypes { get; private set; }
        public OnTapSortButton onTapSort { get; private set; }
        public SortUtil.SortInfo defaultSort { get; private set; }
        public SpriteNameUtil.ColorType colorType { get; private set; }
    }

    public static void Open(Param param)
    {
        SceneManager.Instance.AddScene<SortSettingMenuWindow>(null, param);
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the order buttons, the close button and the sort button
        WireTaps(new GameObject[] { _sortOrderAscendingButton.button.gameObject, _sortOrderDescendingButton.button.gameObject, _closeButton.gameObject }, new string[] { "OnTapAscendingButton", "OnTapDescendingButton", "OnTapCloseButton" });
        WireTaps("OnTapSortButton");
        // as the prefab held: the sort type button that each row clones
        _sortMenuButtonPrefab = Resources.Load<GameObject>("SortSettingMenuButton");
    }

    public override void Init()
    {
        base.Init();
        _isSortRun = false;

        if (_sortButtonList == null)
        {
            _sortButtonList = new List<SortSettingMenuButton>();
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // InitAsync returns early without this Param.
        _windowParam = (Param)sceneParam;
    }

    public override void InitAsync(Action onComplete)
    {
        if (_windowParam == null)
        {
            return;
        }

        _background.SetColor(_windowParam.colorType);

        _sortOrderAscendingButton.SetColor(_windowParam.colorType);
        _sortOrderDescendingButton.SetColor(_windowParam.colorType);

        var suffix = SpriteNameUtil.GetColorSuffix(_windowParam.colorType);

        _closeButton.SetUp(
            new Button.ButtonParams("btn_txt_close" + suffix,
                                    playSound: SeId.Button,
                                    buttonSpriteName: "btn_l" + suffix)
        );


        // Buttons are built before the sort type is applied, because OnTapSortTypeButton disables
        // the matching button by walking _sortButtonList.
        SetUpSortTypeButtons();

        // The working sort is cloned from the default on every opening,
        // so the caller's default is never changed.
        _currentSortInfo = _windowParam.defaultSort.Clone();

        // Calling the tap handler directly marks the default type's button as selected; it needs
        // _currentSortInfo set just above, or it returns early.
        OnTapSortTypeButton(_currentSortInfo.type);
        UpdateSortOrderButtonEnable();

        base.InitAsync(onComplete);
    }

    public override void Format()
    {
        base.Format();
        foreach (SortSettingMenuButton button in _sortButtonList)
        {
            button.gameObject.SetActive(false);
        }
    }

    private void SetUpSortTypeButtons()
    {
        if (_windowParam == null || _windowParam.sortTypes == null)
        {
            return;
        }

        for (var i = 0; i < _windowParam.sortTypes.Length; i++)
        {
            SortSettingMenuButton button = GetSortTypeButton();
            if (button == null)
            {
                continue;
            }

            button.SetUp(_windowParam.colorType, _windowParam.sortTypes[i], OnTapSortTypeButton);
            button.gameObject.SetActive(true);
        }

        // The grid repositions its children first, then each RelativeScale is enabled and
        // recalculated against that layout.
        _sortTypeButtonsRoot.Reposition();
        foreach (RelativeScale relativeScale in _relativeScaleList)
        {
            relativeScale.enabled = true;
            relativeScale.CalculateScale();
        }
    }

    /// <summary>
    /// Returns null only when Init has not created the list; otherwise it reuses the first hidden
    /// button or instantiates one named by its index.
    /// </summary>
    private SortSettingMenuButton GetSortTypeButton()
    {
        if (_sortButtonList == null)
        {
            return null;
        }

        SortSettingMenuButton button = _sortButtonList.Find(m => !m.gameObject.activeSelf);
        if (button != null)
        {
            return button;
        }

        return AddSortTypeButton(_sortButtonList.Count);
    }

    private SortSettingMenuButton AddSortTypeButton(int index)
    {
        var button = NGUITools.AddChild(_sortTypeButtonsRoot.gameObject, this._sortMenuButtonPrefab);
        // For example, index 3 names the button with the suffix "003".
        button.name = _sortMenuButtonPrefab.name + string.Format("{0:000}", index);

        SortSettingMenuButton sortmenuButton = button.GetComponent<SortSettingMenuButton>();
        this._sortButtonList.Add(sortmenuButton);

        return sortmenuButton;
    }

    private void OnTapSortTypeButton(Const.SortType sortType)
    {
        if (_currentSortInfo == null)
        {
            return;
        }

        // The SortInfo is changed in place, and a copy of it is handed to onTapSort.
        _currentSortInfo.type = sortType;

        // Every pooled button is updated, hidden ones too: the button matching the chosen type is
        // disabled and all the others are enabled.
        foreach (SortSettingMenuButton button in _sortButtonList)
        {
            button.isEnable = sortType != button.sortType;
        }
    }

    private void OnTapAscendingButton()
    {
        if (_currentSortInfo == null)
        {
            return;
        }

        // Only the order changes; the type chosen earlier stays.
        _currentSortInfo.order = Const.SortOrder.Ascending;
        UpdateSortOrderButtonEnable();
    }

    private void OnTapDescendingButton()
    {
        if (_currentSortInfo == null)
        {
            return;
        }

        _currentSortInfo.order = Const.SortOrder.Descending;
        UpdateSortOrderButtonEnable();
    }

    /// <summary>
    /// The button of the current order is disabled and the other is enabled: with Ascending, the
    /// ascending button turns off and the descending one turns on.
    /// </summary>
    private void UpdateSortOrderButtonEnable()
    {
        if (_currentSortInfo == null)
        {
            return;
        }

        var isEnable = _currentSortInfo.order == Const.SortOrder.Ascending;
        _sortOrderAscendingButton.isEnabled = !isEnable;
        _sortOrderDescendingButton.isEnabled = isEnable;

    }

    protected override void OnClose()
    {
        base.OnClose();

        if (_windowParam != null
            && _windowParam.onTapSort != null
            && _isSortRun)
        {
            // A copy is passed, so the callback can't change the working sort, and it is sent only
            // when the sort button closed the window.
            _windowParam.onTapSort(_currentSortInfo.Clone());
        }
    }

    private void OnTapSortButton()
    {
        _isSortRun = true;
        Close();
    }

    /// <summary>
    /// Closing without sorting clears the flag, so OnClose sends nothing.
    /// </summary>
    private void OnTapCloseButton()
    {
        _isSortRun = false;
        Close();
    }

    /// <summary>
    /// This always takes the close-button path and returns success, so no sort is sent.
    /// </summary>
    public override bool TryClose()
    {
        OnTapCloseButton();
        return true;
    }
}
