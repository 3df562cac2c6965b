/*
 * Turns one target GameObject on, off, or the opposite of its own flag, and each call does nothing
 * when no target is set.
 */
using UnityEngine;

public class ActiveChangeReceiver : MonoBehaviour {
    public GameObject target;

    public void Active()
    {
        if (target == null) return;
        target.SetActive(true);
    }

    public void Enactive()
    {
        if (target == null) return;
        target.SetActive(false);
    }
    public void Switch()
    {
        if (target == null) return;
        // Reads activeSelf, so a target hidden only by an inactive parent still counts as active
        // and is turned off.
        if (target.activeSelf) Enactive();
        else Active();
    }


}
