using UnityEngine;

/// <summary>
/// ListContainerに渡すアイテムの基本クラス
/// </summary>
// The list item prefabs carried the BoxCollider that takes the taps.
[RequireComponent(typeof(BoxCollider))]
public abstract class ListItemBase : SlideObject
{
    /// <summary>
    /// Set by SetUp; null until the first SetUp, in which case OnClick and LongTap fire no
    /// callback.
    /// </summary>
    protected ListItemParam listItemParam;
    public ListItemParam currentListItemParam { get { return listItemParam; } }

    private ListContainerBase _container;

    /// <summary>
    /// Get Collider's instance for hit judgement.
    /// </summary>
    public virtual Collider collider { get { return GetComponent<Collider>(); } }

    /// <summary>
    /// Cached on first read or in Init and never recomputed, so widgets resized later are not
    /// reflected.
    /// </summary>
    private Bounds? _bounds;

    /// <summary>
    /// Bounds of the widgets under this item.
    /// </summary>
    public Bounds bounds
    {
        get
        {
            if (!_bounds.HasValue) {
                _bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, true);
            }
            return _bounds.Value;
        }
    }

    public bool isSpacer { get; set; }

    /// <summary>
    /// ListPlayerRowのListを詰め替えたとき，新しいListPlayerRowが参照するListのindex情報を記憶
    /// </summary>
    public int paramIndex { get; set; }

    /// <summary> 長押し時のイベントを有効か </summary>
    public bool isLongTapEnable { get; set; }

    /// <summary> 長押し時にクリックイベントを遮断するのを回避するか </summary>
    public bool isLongTapClickEnable { get; set; }

    /// <summary> 長押し時のイベントが繰り返し有効か </summary>
    public bool longTapRepeat { get; set; }

    protected bool _pressStartedWhileMoving;

    private bool _inClickEnable;

    public override void Awake()
    {
        // Cleared before base.Awake so the base setup already sees that list rows keep their
        // layout position.
        this.resetPositionWhenFormat = false;
        base.Awake();
    }

    /// <summary>Sends each root's tap to the handler at its index, as the prefab wired its buttons.</summary>
    protected void WireTaps(GameObject[] roots, string[] handlers)
    {
        for (int i = 0; i < roots.Length; i++) {
            UIButtonMessage m = roots[i].AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = handlers[i];
        }
    }

    /// <summary>A child named after each handler, wired to it, for the prefab's buttons that no field names.</summary>
    protected void WireTaps(params string[] handlers)
    {
        GameObject[] roots = new GameObject[handlers.Length];
        for (int i = 0; i < handlers.Length; i++) {
            roots[i] = new GameObject(handlers[i]); roots[i].transform.parent = transform;
        }
        WireTaps(roots, handlers);
    }

    public override void Init()
    {
        base.Init();
        if (!_bounds.HasValue) {
            _bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, true);
        }
        if (_container == null) {
            _container = NGUITools.FindInParents<ListContainerBase>(gameObject);
        }
        FixScrollView();
    }

    /// <summary>
    /// Attach list item to ListContainer.
    /// </summary>
    /// <param name="listItemParam"></param>
    public virtual void SetUp(ListItemParam listItemParam)
    {
        this.listItemParam = listItemParam;
        FixScrollView();
    }

    private void FixScrollView()
    {
        var dragScrollView = GetComponent<UIDragScrollView>();
        if (dragScrollView != null && dragScrollView.scrollView == null) {
            dragScrollView.scrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed && _container != null) {
            // Records whether the list was still coasting when the finger went down, so OnClick
            // can ignore the tap that only stops the scroll.
            _pressStartedWhileMoving = (_container.lastMomentum != Vector3.zero);
            _container.DragWillStart();
        }
        if (isPressed) {
            _inClickEnable = true;
            if (isLongTapEnable) {
                // Fires LongTap after 0.6 s unless a release or drag cancels it first.
                Invoke("LongTap", 0.6f);
            }
        } else {
            CancelLongTap();
        }
    }

    void OnDrag(Vector2 delta)
    {
        CancelLongTap();
    }

    void CancelLongTap()
    {
        CancelInvoke("LongTap");
    }

    /// <summary> 
    /// 長押し時に行われる処理をここに記述 
    /// </summary>
    private void LongTap()
    {
        if (listItemParam != null && listItemParam.onLongSelect != null) {
            listItemParam.onLongSelect(listItemParam.val);
        }
        if (!isLongTapClickEnable) {
            // Blocks the click that NGUI sends on release after a long press, unless
            // isLongTapClickEnable allows both.
            _inClickEnable = false;
        }
        if (longTapRepeat) {
            // Re-arms itself, so with longTapRepeat onLongSelect fires every 0.6 s until release
            // or drag.
            Invoke("LongTap", 0.6f);
        }
    }

    public virtual void OnClick()
    {
        // 他の行をタッチしながらリストをスクロールしている時にクリックイベントだけが発生してしまう不具合に対応
        if (_pressStartedWhileMoving) {
            return;
        }
        // False after a long press that blocks clicks; reset to true by the next press.
        if (!_inClickEnable) return;

        if (listItemParam != null && listItemParam.onSelect != null) {
            listItemParam.onSelect(listItemParam.val);
        }
    }


    //--------------------------
    // Move
    //--------------------------

    public void SetSlide(int index, int total, SlideObject.OnComplete onSlideComplete = null)
    {
        float duration = 0.0f;
        // Delay grows with index as a harmonic sum, e.g. index 3 gives 0.125 + 0.0625 + 0.0417 ≈
        // 0.229 s. Rows at or past total slide in with no delay.
        if (index < total) {
            for (int i = 0; i < index; i++) {
                duration += (0.125f) / (i + 1);
            }
        }
        SlideIn(onSlideComplete, duration);
    }

    //--------------------------
    // Check Within Bounds
    //--------------------------

    /// <summary>
    /// override可能
    /// </summary>
    /// <param name="withinBounds"></param>
    public virtual void OnCheckWithInBounds(bool withinBounds) {}
    
    //--------------------------
    // delegate methods.
    //--------------------------

    public virtual void OnPreDestroyListItem() {}
}
