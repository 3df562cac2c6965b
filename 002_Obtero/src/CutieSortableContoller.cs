/*
 * Keeps the sort state of a list window and drives its sort button. Init calls InitSort, which
 * builds ascending base and default sort infos from two overridable types and starts the current
 * sort from a clone of the default. Tapping the button opens SortMenuWindow with GetSortTypes and
 * OnSelectSort. The chosen sort is written into the current sort and shown on the button.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Util;


/// <summary>
/// ソート可能な周りのWindow.
/// </summary>
public class CutieSortableContoller : CutieSlideComponentBase
{
    [SerializeField]
    private SortMenuButton _sortMenuButton;
    
    protected SortUtil.SortInfo _baseSort;
    protected SortUtil.SortInfo _defaultSort;
    protected SortUtil.SortInfo _currentSort;
    
    /// <summary>
    /// Subclasses override these three; by default both types are Name and no list of sort types is
    /// passed to the menu.
    /// </summary>
    protected virtual SortType GetBaseType()
    {
        return SortType.Name;
    }
    
    protected virtual SortType GetDefaultType()
    {
        return SortType.Name;
    }
    
    protected virtual SortType[] GetSortTypes()
    {
        return null;
    }
    
    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the sort button taps this controller's OnTapSort
        WireTaps(new GameObject[] { _sortMenuButton.gameObject }, new string[] { "OnTapSort" });
    }

    public override void Init()
    {
        base.Init();
        
        this.InitSort();
    }
    
    public virtual void InitSort()
    {
        this._baseSort = new SortUtil.SortInfo(this.GetBaseType(), SortOrder.Ascending);
        this._defaultSort = new SortUtil.SortInfo(this.GetDefaultType(), SortOrder.Ascending);
        // Current starts from a clone of default; later choices are applied to current through
        // Set.
        this._currentSort = this._defaultSort.Clone();
        
        this.ShowSortButtonLabelSprite();
    }
    
    protected void ShowSortButtonLabelSprite()
    {
        this._sortMenuButton.SetSprite(this._currentSort);
    }
    
    /// <summary>
    /// Subclasses can override both the tap and the selection handler. The base selection only
    /// updates the sort info and the button, not any list.
    /// </summary>
    protected virtual void OnTapSort()
    {
        Singleton<SceneManager>.Instance.AddScene<SortMenuWindow>(
            sceneParam: new SortMenuWindow.Param(this.GetSortTypes(), this.OnSelectSort));
    }
    
    protected virtual void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        this._currentSort.Set(sortInfo);
        this.ShowSortButtonLabelSprite();
    }
}
