/*
 * Builds and shows the reward catalogue for one input value. InitWithParam loads the catalogue
 * rows, sorts them, and groups each run of rows with the same cell position into one list-item
 * param. StartScene then hands those params to the list container, which shows them as
 * EventRewardAccessListItem rows. InitWithParam has to run first, because StartScene only displays
 * what it built.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;

using static Obtero.Const;

public class EventRewardAccessListScene : EventSceneBase
{
    [SerializeField]
    private ListContainer _listContainer;

    [SerializeField]
    public UIScrollView _scrollView;

    private List<ListItemParam> _list = new List<ListItemParam>();
    public EventRewardAccessListScene()
        : base()
    {
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_reward_access_list");
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        return new SceneRoot.FooterParam(CommonScene.FooterType.Empty);
    }

    public override void InitWithParam(object sceneParam)
    {
        // A null scene param loads the catalogue for input 0.
        var input = 0;
        if(sceneParam != null)
        {
            input = (int)sceneParam;
        }
        var datas = MasterDataManager.GetEventRewardListData(input);

        // Rows are ordered by cell position, then category, then icon position when both rows have
        // one, and last by id. Reaching the id step with two different ids is logged as invalid
        // data, for example two rows in cell 3, category 2, where one has no icon position.
        datas.Sort((x, y) =>
        {
            if(x.cellPosition != y.cellPosition)
            {
                return x.cellPosition - y.cellPosition;
            }
            if(x.category != y.category)
            {
                return x.category - y.category;
            }
            if(x.iconPosition.HasValue && y.iconPosition.HasValue)
            {
                return x.iconPosition.Value - y.iconPosition.Value;
            }
            if(x.id != y.id)
            {
                Debug.LogError("Invalid data. ID " + x.id + " and ID " + y.id);
            }
            return x.id - y.id;
        });

        base.InitWithParam(sceneParam);

        _list.Clear();

        var pos = datas[0].cellPosition;
        var dataLists = new List<EventRewardListData>();
        // Rows with cell positions 1,1,1,2,2 become two params, of three rows and two rows. Each
        // change of position closes the current group and starts a new one with that row.
        foreach(var data in datas)
        {
            if(data.cellPosition == pos)
            {
                dataLists.Add(data);
            }
            else
            {
                pos = data.cellPosition;
                _list.Add(new EventRewardAccessListItem.EventRewardAccessListItemParam(dataLists));
                dataLists = new List<EventRewardListData>();
                dataLists.Add(data);
            }
        }
        // The last group is never closed inside the loop, so it is added here.
        if(dataLists.Count > 0)
        {
            _list.Add(new EventRewardAccessListItem.EventRewardAccessListItemParam(dataLists));
        }
    }

    public override void StartScene()
    {
        SetList();
        if(_scrollView.verticalScrollBar != null)
        {
            _scrollView.verticalScrollBar.enabled = true;
        }
        base.StartScene();
    }

    private void SetList()
    {
        // Set is told not to reposition. Reposition runs once after all rows are set up, and then
        // the list slides in from the left.
        _listContainer.table.hideInactive = true;
        _listContainer.Set<EventRewardAccessListItem>(_list, false);
        _listContainer.Reposition();
        _listContainer.StartSlide(SlideObject.SlideDirection.Left);
    }
}
