/*
 * Shows a sort-choice window where each button picks one sort type and hands the resulting type
 * and order to a caller callback. Open wraps its arguments in a Param and adds this window as a
 * scene. InitWithParam labels and wires the buttons from that Param. A tap goes through
 * OnTapItem1–6 to OnTapItem, which fires onClose with the new SortInfo and then closes the window.
 * Each button's order is worked out the same way OnTapItem works it out, so a label always matches
 * what tapping it yields.
 */
using UnityEngine;
using Obtero;
using static Obtero.Const;
using Beltelio;

/// <summary>
/// ソートウィンドウ
/// </summary>
public class CutieGrowthItemSortWindow : WindowSceneRoot
{
    [SerializeField]
    private Button[] _sortButtons;

    /// <summary>
    /// Carries the caller's choices: the sort types in button order, the sort in force at opening,
    /// and the callback that receives the chosen sort.
    /// </summary>
    public class Param
    {
        public Param(SortType[] types, SortUtil.SortInfo sortInfo, OnCloseDelegate onClose)
        {
            this.types = types;
            this.sortInfo = sortInfo;
            this.onClose = onClose;
        }

        public SortType[] types;
        public SortUtil.SortInfo sortInfo;
        public OnCloseDelegate onClose;
    }

    private Param _param = null;
    /// <summary>
    /// Working copy of the sort, taken from the Param in InitWithParam; OnTapItem writes the chosen
    /// type and order into it before passing it to onClose.
    /// </summary>
    private SortUtil.SortInfo sortInfo;

    public delegate void OnCloseDelegate(SortUtil.SortInfo sortInfo);

    public static void Open(Obtero.Const.SortType[] types, SortUtil.SortInfo currentSort, OnCloseDelegate onClose)
    {
        var param = new Param(types, currentSort, onClose);
        Open(param);
    }

    public static void Open(Param param)
    {
        Singleton<SceneManager>.Instance.AddScene<CutieGrowthItemSortWindow>(sceneParam:param);
    }

    public override void Awake()
    {
        base.Awake();
        // The prefab held a sort button (with the message InitWithParam names) for each OnTapItem, and wired the close button.
        if (_sortButtons.Length == 0)
        {
            // Runs only when the serialized array is empty; the six built buttons line up with the
            // six OnTapItem handlers.
            _sortButtons = new Button[6];
            for (int i = 0; i < 6; i++) { _sortButtons[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("Button")).GetComponent<Button>(); _sortButtons[i].gameObject.name = "_sortButton" + i; _sortButtons[i].gameObject.AddComponent<UIButtonMessage>().target = gameObject; }
        }
        WireTaps("OnTapCloseButton");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _param = sceneParam as Param;

        // Any sceneParam that is not a Param leaves _param null and the buttons as they were.
        if (_param != null)
        {
            sortInfo = _param.sortInfo;

            // Stops at the shorter of the button array and the type list, so buttons past the last
            // type get no label or handler from here.
            for (int i = 0; i < _sortButtons.Length && i < _param.types.Length; ++i)
            {
                var isCurrentSortType = (_param.types[i] == sortInfo.type);
                var btn = _sortButtons[i];

                // The label shows the order a tap would give: the current type flips its order,
                // and any other type starts descending. Example: if the current sort is types[0]
                // descending, button 0 shows ascending and the rest show descending.
                var order = isCurrentSortType ? ((sortInfo.order == SortOrder.Descending) ? SortOrder.Ascending : SortOrder.Descending) : SortOrder.Descending;

                var colorSuffix = SpriteNameUtil.GetColorSuffix(SpriteNameUtil.ColorType.Default);
                var type = SpriteNameUtil.GetSortTypeSpriteName(_param.types[i]);
                var o = SpriteNameUtil.GetSortOrderSuffix(order);
                type += o;
                // The sprite name joins the type's base name, the order suffix and the default
                // color suffix, in that order.
                btn.UpdateLabelSprite(type + colorSuffix);

                var message = btn.gameObject.GetComponent<UIButtonMessage>();
                // Button i calls OnTapItem(i+1), which reads types[i], so button and type indexes
                // stay aligned.
                message.functionName = "OnTapItem" + (i + 1);
            }
        }
    }

    private void OnTapCloseButton()
    {
        Close();
    }

    private void OnTapItem1()
    {
        OnTapItem(_param.types[0]);
    }

    private void OnTapItem2()
    {
        OnTapItem(_param.types[1]);
    }

    private void OnTapItem3()
    {
        OnTapItem(_param.types[2]);
    }

    private void OnTapItem4()
    {
        OnTapItem(_param.types[3]);
    }

    private void OnTapItem5()
    {
        OnTapItem(_param.types[4]);
    }

    private void OnTapItem6()
    {
        OnTapItem(_param.types[5]);
    }

    private void OnTapItem(SortType type)
    {
        // Compares with the sort passed in at opening, not the working copy, so the toggle is
        // judged against the sort that was in force.
        var isCurrentSortType = (type == _param.sortInfo.type);

        sortInfo.type = type;
        // Same rule as the button labels: a repeat tap on the current type flips ascending and
        // descending, and a new type starts descending.
        sortInfo.order = isCurrentSortType ? ((sortInfo.order == SortOrder.Descending) ? SortOrder.Ascending : SortOrder.Descending) : SortOrder.Descending;

        if (_param.onClose != null)
        {
            // The callback gets the new sort before the window closes.
            _param.onClose(sortInfo);
        }

        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public override bool TryClose()
    {
        // A back request always closes this window and reports success.
        Close();
        return true;
    }

}
