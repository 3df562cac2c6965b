/*
 * Makes this object follow a serialized target's world position each LateUpdate, after Update
 * moves, while isActive stays set.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class GachaRollAvatar : BaseScript
{
    [SerializeField]
    private Transform _target;

    public bool isActive = false;
    public bool _highSpeed = false;
    private Transform _cacheTransform;

    public override void Awake()
    {
        base.Awake();
        _cacheTransform = this.transform;
    }

    void LateUpdate()
    {
        if (isActive)
        {
            _cacheTransform.position = _target.position;
        }
    }
}
