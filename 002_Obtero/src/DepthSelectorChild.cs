using System;
using UnityEngine;

public class DepthSelectorChild : DepthSelectorBase
{

    public override void Setup(Action rep = null)
    {
        var parent = transform.parent;
        // A child whose parent has no selector removes itself; base setup still runs on the same
        // call.
        if (parent.GetComponent<DepthSelectorBase>() == null)
        {
            Clear();
        }

        base.Setup(rep);
    }

}
