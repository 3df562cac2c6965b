/*
 * Shakes the assigned batting-order object with fixed arguments 20 and 0.1 and no callback.
 */
using UnityEngine;

public class BattingOrderShake : MonoBehaviour
{
    [SerializeField]
    private MotionObject _battingOrder;

    private void OrderShake()
    {
        _battingOrder.Shake(20f, null, 0.1f);
    }
}
