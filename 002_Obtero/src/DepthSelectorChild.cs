using System;
using UnityEngine;

public class DepthSelectorChild : DepthSelectorBase
{

    public override void Setup(Action rep = null)
    {
        var parent = transform.parent;
        // A child whose parent has no selector removes itself; base setup is then skipped on the same
        // call.
        if (parent.GetComponent<DepthSelectorBase>() == null)
        {
            Clear();
            return;
        }

        base.Setup(rep);
    }

}
