/*
 * Detail panel that opens over an expanding row of a ToggleListContainer. Expand places a cut-in
 * object at the row's world position and shows it over the list's toggleDuration; Collapse places
 * it at the row's recorded original position and hides it, and each raises its own completion
 * event. PreparePosition writes the negated local y to a separate root to offset its parents. When
 * _autoExpand is set, Init subscribes Expand and Collapse to the list's events and Format removes
 * them.
 */
using UnityEngine;

/// <summary>
/// 拡大縮小できるリストのアイテムの詳細を表示するパネル
/// </summary>
public class ToggleListSubPanel : Beltelio.Scene.BaseScript
{
    public delegate void OnComplete();
    public event OnComplete onExpandComplete;
    public event OnComplete onCollapseComplete;

    [SerializeField]
    private ToggleListContainer _listContainer;
    [SerializeField]
    private CutinObject _panelCutinObject;
    [SerializeField]
    private GameObject _disableRoot;
    [SerializeField]
    private Transform _revertPositionRoot;

    public Vector3 localPosition
    {
        get { return _cacheTransform.localPosition; }
        set { _cacheTransform.localPosition = value; }
    }

    private Transform _cacheTransform;

    [SerializeField]
    private bool _autoExpand = true;

    public override void Awake()
    {
        base.Awake();

        _cacheTransform = transform;
        // The scene file pointed the panel at the list beside it, which its scene expands itself.
        _listContainer = transform.parent.GetComponentInChildren<ToggleListContainer>(); _autoExpand = false;

        // The content root starts hidden until SetActive(true).
        _disableRoot.SetActive(false);
    }

    public override void Init()
    {
        base.Init();

        // Paired with the removals in Format; a second Init without a Format in between would
        // subscribe the handlers twice.
        if (_autoExpand)
        {
            _listContainer.onExpand += Expand;
            _listContainer.onCollapse += Collapse;
        }
    }

    public void SetActive(bool isActive)
    {
        _disableRoot.SetActive(isActive);
    }

    public override void Format()
    {
        base.Format();

        if (_autoExpand)
        {
            _listContainer.onExpand -= Expand;
            _listContainer.onCollapse -= Collapse;
        }
    }

    public void Expand(int index)
    {
        // When run from the list's onExpand event, this happens before the row starts moving, so
        // the position is the row's resting place.
        ListItemBase item = _listContainer.GetItemAt(index, true);
        
        // 演出の親の親のオフセットによる表示崩れのため逆オフセット
        PreparePosition(item.transform.position);

        float toggleDuration = _listContainer.toggleDuration;
        var easeType = _listContainer.expandEaseType;
        _panelCutinObject.Show(toggleDuration, easeType, ExpandComplete);
    }

    private void ExpandComplete()
    {
        if (onExpandComplete != null)
        {
            onExpandComplete();
        }
    }

    /// <summary>
    /// 最後に選択したトグルアイテムを閉じる
    /// </summary>
    public void Collapse()
    {
        Collapse(_listContainer.selectedIndex);
    }

    public void Collapse(int index)
    {
        ListItemBase item = _listContainer.GetItemAt(index, true);
        // The cast expects ToggleListItem rows. The original position is null if the row never
        // moved or already restored, and the panel then hides from where it is.
        Vector3? originPositionForCollapse = ((ToggleListItem)item).originPosition;

        // アニメーションがある状態でNGUIに登録されているコンポーネントは強制的に位置情報更新の処理が走り、表示がずれる。位置情報を同一にすることで対策
        if (originPositionForCollapse != null)
        {
            PreparePosition(originPositionForCollapse.Value);
        }
        
        float toggleDuration = _listContainer.toggleDuration;
        var easeType = _listContainer.expandEaseType;
        _panelCutinObject.Hide(toggleDuration, easeType, CollapseComplete);
    }

    private void CollapseComplete()
    {
        if (onCollapseComplete != null)
        {
            onCollapseComplete();
        }
    }

    private void PreparePosition(Vector3 position)
    {
        // 位置を変更
        _panelCutinObject.transform.position = position;

        // 演出の親の親のオフセット分逆オフセットすることで表示崩れを防ぐ
        Vector3 localPosition = _panelCutinObject.transform.localPosition;
        // Example: a cut-in local position of (10, 40, 0) sets the revert root to (10, -40, 0).
        localPosition.y = -localPosition.y;
        _revertPositionRoot.transform.localPosition = localPosition;
    }
}
