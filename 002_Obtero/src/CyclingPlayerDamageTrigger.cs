/*
 * Passes the rider's 2D trigger contacts with colliders tagged CyclingDamage to that object's
 * OnTouch along with the serialized player; colliders without a CyclingObject are ignored.
 */
using UnityEngine;

public class CyclingPlayerDamageTrigger : MonoBehaviour
{
    [SerializeField]
    private CyclingPlayer _player;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CyclingDamage")
        {
            CyclingObject obstacle = other.GetComponent<CyclingObject>();
            if (obstacle != null)
            {
                obstacle.OnTouch(_player);
            }
        }
    }
}
