/*
 * Scrolls a sprite vertically at a set speed per second and keeps its local Y inside 0 to the
 * border value by wrapping. Every wrap also resets local X and Z to 0.
 */
using UnityEngine;

public class AbilityRadiationBgEffect : MonoBehaviour
{
    [SerializeField] UISprite _sprite;
    [SerializeField] float _offsetY;
    [SerializeField] float _border;
    
    Transform _cachedTransform;

    void Awake()
    {
        _cachedTransform = _sprite.transform;
    }
	
    void Update()
    {
        var px = _offsetY * Time.deltaTime;
        _cachedTransform.localPosition = _cachedTransform.localPosition + new Vector3(0, px, 0);
        // Overflow wraps across the range, e.g. border 100: y 103 becomes 3, and y -2 becomes 102.
        if (_cachedTransform.localPosition.y > _border) {
            var py = _cachedTransform.localPosition.y - _border;
            _cachedTransform.localPosition = new Vector3(0, py, 0);
        } else if (_cachedTransform.localPosition.y < 0) {
            var py = _border - _cachedTransform.localPosition.y;
            _cachedTransform.localPosition = new Vector3(0, py, 0);
        }
    }
}
