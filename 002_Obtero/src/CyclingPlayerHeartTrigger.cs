/*
 * Passes contacts with colliders tagged CyclingHeart to their OnTouch, on the child trigger that
 * CyclingPlayer.Awake creates.
 */
using UnityEngine;

public class CyclingPlayerHeartTrigger : MonoBehaviour
{
    /// <summary>
    /// Serialized, but Awake replaces it with the first CyclingPlayer on this object or its
    /// parents.
    /// </summary>
    [SerializeField]
    private CyclingPlayer _player;

    void Awake()
    {
        // as the prefab pointed it: the rider it sits on
        _player = GetComponentInParent<CyclingPlayer>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CyclingHeart")
        {
            CyclingObject heart = other.GetComponent<CyclingObject>();
            if (heart != null)
            {
                heart.OnTouch(_player);
            }
        }
    }
}
