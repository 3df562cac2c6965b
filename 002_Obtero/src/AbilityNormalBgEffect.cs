/*
 * Scrolls a background sprite at a constant speed along one axis and wraps it back to a start
 * marker once it passes an end marker. The Y axis takes priority; X scrolls only when Y is off.
 * Without both markers the sprite keeps moving with no wrap.
 */
using UnityEngine;
using Beltelio.Scene;

public class AbilityNormalBgEffect : BaseScript
{
    [SerializeField] UISprite _sprite;
   	[SerializeField] bool _activeY;
  	[SerializeField] bool _activeX;
    [SerializeField] float _offsetY;
    [SerializeField] float _offsetX;
  	[SerializeField] Transform _startPosition;
  	[SerializeField] Transform _endPosition;
  	[SerializeField] int _depth;

    Transform _spriteTransform;
    
    public override void Awake()
    {
        base.Awake();

        // The draw depth comes from the inspector and is applied once at Awake.
        _sprite.depth = _depth;

        _spriteTransform = _sprite.transform;
    }
	
    void Update()
    {
        if (_activeY)
        {
            // Movement is per second scaled by frame time, e.g. an offset of 60 at a 0.016 s frame
            // moves about 0.96 units.
            var px = _offsetY * Time.deltaTime;
            _spriteTransform.localPosition = _spriteTransform.localPosition + new Vector3(0, px, 0);
            //リミッター
            if(_startPosition != null && _endPosition != null)
            {
                // Wraps only when the sprite has passed the end marker in its direction of travel,
                // so a negative offset checks for a lower world position.
                if ((_offsetY > 0 && _spriteTransform.position.y > _endPosition.position.y)
                    || (_offsetY < 0 && _spriteTransform.position.y < _endPosition.position.y))
                {
                    _spriteTransform.position = _startPosition.transform.position;
                    // After jumping to the start's world position, local X is forced to 0 and Y
                    // moves one more step, so no frame of movement is lost.
                    _spriteTransform.localPosition =  new Vector3(0, _spriteTransform.localPosition.y + px, _spriteTransform.localPosition.z);
                }
            }
        }
        else if (_activeX)
        {
            var px = _offsetX * Time.deltaTime;
            _spriteTransform.localPosition = _spriteTransform.localPosition + new Vector3(px, 0, 0);
            //リミッター
            if(_startPosition != null && _endPosition != null)
            {
                if ((_offsetX > 0 && _spriteTransform.position.x > _endPosition.position.x)
                    || (_offsetX < 0 && _spriteTransform.position.x < _endPosition.position.x))
                {
                    _spriteTransform.position = _startPosition.transform.position;
                    // Same wrap as for Y, with local Y forced to 0.
                    _spriteTransform.localPosition = new Vector3(_spriteTransform.localPosition.x + px, 0, _spriteTransform.localPosition.z);
                }
            }
        }
    }
}
