/*
 * A stage object that calls the controller's BikeCome when the rider touches it.
 */
using UnityEngine;

public class CyclingTrigger : CyclingObject
{
    public void Setup(CyclingController controller, CyclingThingData data)
    {
        SetupData(controller, data);
    }

    public override void OnTouch(CyclingPlayer playerAvatar)
    {
        Debug.Log("CyclingTrigger: "+ gameObject.name);
        _controller.BikeCome();
    }
}
