/*
 * Binds tab items under this object to a tab-aware pager. InitWithManager gathers
 * AssetBundleTabItem children, inactive ones included, keyed by tabIndex. It relays their click
 * and press events to the manager, and SetTab mirrors page changes back onto the tabs. Format
 * unsubscribes and empties the map.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using UnityEngine;

public class AssetBundleTabController : BaseScript
{
    AssetBundlePageWithTabManager _pageManager;
    Dictionary<int, AssetBundleTabItem> _tabItems = new Dictionary<int, AssetBundleTabItem>();

    public void InitWithManager(AssetBundlePageWithTabManager manager)
    {
        _pageManager = manager;

        var tabArray = GetComponentsInChildren<AssetBundleTabItem>(true);
        foreach (var tab in tabArray)
        {
            if (tab != null)
            {
                var key = tab.tabIndex;
                // The first item with a given tabIndex is kept. Later ones with the same index are
                // logged and never wired.
                if (!_tabItems.ContainsKey(key))
                {
                    _tabItems.Add(key, tab);
                    tab.Init();
                    tab.onClickTab += OnClickTab;
                    tab.onPressTab += OnPressTab;
                }
                else
                {
                    Debug.LogWarning(string.Format("TabItem: {0} is repeat", key));
                }
            }
            else
            {
                Debug.LogWarning("Tab is null :" + tab.name);
            }
        }
    }
    
    void OnClickTab(int tabIndex)
    {
        _pageManager.ChangeTab(tabIndex);
    }

    void OnPressTab(bool isPress)
    {
        _pageManager.SetAutoMoveByPress(isPress);
    }

    public void SetTab(int curTabIndex)
    {
        // The bound compares the index with the number of tabs, so it relies on the keys running
        // from 0 without gaps, e.g. keys 0, 1, 2 allow up to 2.
        if (curTabIndex < _tabItems.Count)
        {
            _tabItems[curTabIndex].SetTab();
        }
    }

    public override void Format()
    {
        foreach (var tab in _tabItems.Values)
        {
            tab.onClickTab -= OnClickTab;
            tab.onPressTab -= OnPressTab;
        }
        _tabItems.Clear();

        base.Format();
    }
}
