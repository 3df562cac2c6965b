/*
 * Base for event reward scenes that show points of one type. InitAsync stores the caller's
 * callback and asks the event service for the player's point details. On success the details are
 * kept and an EventRewardContentScene is added with this scene as its param; that scene reads
 * totals, names and sections back through the virtual getters here. Subclasses pick the point
 * type, and GetDetailData uses it to choose one entry of the details.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using static Obtero.Const;

public class EventRewardSceneBase : EventSceneBase
{
    private List<UserEventPointDetailData> _userEventPoints;
    private System.Action _onCompleteAtInitAsync;

    public int eventId
    {
        get { return _eventId; }
    }

    public override void InitAsync(System.Action onComplete)
    {
        // The callback is held until the service answers and is finished by CallCompleteInitAsync.
        _onCompleteAtInitAsync = onComplete;
        GetOwnData();
    }

    protected virtual void GetOwnData()
    {
        EventServiceGenerated.New().PointInfo(eventId, userEventPoints =>
        {
            // The details are stored before the content scene is added, since that scene reads
            // them through GetPointValue and GetPointValueName.
            _userEventPoints = userEventPoints;
            Beltelio.Singleton<SceneManager>.Instance.AddScene<EventRewardContentScene>(null, this);
            CallCompleteInitAsync();
        }, meta =>
        {
            // On error the init still completes, before the error is handled.
            CallCompleteInitAsync();
            Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
        });
    }

    protected void CallCompleteInitAsync()
    {
        // Runs the base completion at most once per stored callback. Clearing the callback makes
        // later calls, or a response that arrives after Format, do nothing.
        if(_onCompleteAtInitAsync != null)
        {
            base.InitAsync(_onCompleteAtInitAsync);
            _onCompleteAtInitAsync = null;
        }
    }

    public override void Format()
    {
        _onCompleteAtInitAsync = null;
        base.Format();
    }

    public virtual EventPointType GetPointType()
    {
        return EventPointType.BP;
    }

    public virtual string GetPointUnit()
    {
        return string.Empty;
    }

    public virtual string GetPointPrefix()
    {
        return string.Empty;
    }

    /// <summary>
    /// Sums the points of every non-null entry of the matching detail; for example, 120 and 80 give
    /// 200. No details, no matching type or no entry list all give 0.
    /// </summary>
    public virtual long GetPointValue()
    {
        UserEventPointDetailData D = GetDetailData();
        if(D != null && D.userEventPoints != null)
        {
            long point = 0;
            foreach(UserEventPointLargeData largeData in D.userEventPoints)
            {
                if(largeData != null)
                {
                    point += largeData.point;
                }
            }
            return point;
        }

        return 0;
    }

    public virtual string GetPointValueName()
    {
        UserEventPointDetailData D = GetDetailData();
        if (D != null)
        {
            return D.name;
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the first detail whose point type matches the subclass's type, or null before the
    /// service has answered.
    /// </summary>
    private UserEventPointDetailData GetDetailData()
    {
        if (_userEventPoints != null)
        {
            var T = GetPointType();
            UserEventPointDetailData D = _userEventPoints.Find(m => m.pointType == T);

            return D;
        }

        return null;
    }

    /// <summary>
    /// Sections come from master data for this event and point type and are copied into a list of
    /// the base type.
    /// </summary>
    public virtual List<EventSectionBase> GetEventSections()
    {
        List<EventPointIncentiveSectionLargeData> sections = MasterDataManager.GetEventPointIncentiveSections(eventId, GetPointType());
        List<EventSectionBase> ret = new List<EventSectionBase>();
        foreach (EventPointIncentiveSectionLargeData section in sections)
        {
            ret.Add(section);
        }
        return ret;
    }

    /// <summary>
    /// The products of one section from master data, in the same base-typed form.
    /// </summary>
    public virtual List<EventSectionProductBase> GetEventSectionProducts(int sectionId)
    {
        List<EventPointIncentiveSectionProductLargeData> sectionProducts = MasterDataManager.GetEventPointIncentSectionProducts(sectionId);
        List<EventSectionProductBase> ret = new List<EventSectionProductBase>();
        foreach (EventPointIncentiveSectionProductLargeData sectionProduct in sectionProducts)
        {
            ret.Add(sectionProduct);
        }
        return ret;
    }

    public override void OnGlobalNaviBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        return new SceneRoot.FooterParam(CommonScene.FooterType.Empty);
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }
}
