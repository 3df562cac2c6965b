using UnityEngine;
using Beltelio.Scene;

#if Debug
#endif

public abstract class TimelineListItemPartsBase : BaseScript {
    protected TimelineListItem listItem;

    public virtual void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param) {
        this.listItem = listItem;
    }

    public virtual void UpdateParam(TimelineListItem.TimelineListItemParam param) {
        ;
    }

    public virtual bool PlayAddAnimation(float time) {
        return false;
    }

    public abstract int GetHeight();
}
