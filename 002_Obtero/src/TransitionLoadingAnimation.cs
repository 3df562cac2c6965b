/*
 * Animates two ground sprites through six frames, the right two frames ahead.
 */
using UnityEngine;

public class TransitionLoadingAnimation : MonoBehaviour
{
    private const string _spriteNamePrefix = "transition_ground_";
    private const int _frameCount = 6;
    private const float _fps = 24;
    private const int _indexOffset = 2;

    [SerializeField]
    private UISprite _groundLeft;
    [SerializeField]
    private UISprite _groundRight;

    private float _seconds;

    private void Update()
    {
        // Time wraps every 0.25 s, so index stays 0 to 5; e.g. at 0.2 s the left shows frame 4 and
        // the right frame 0.
        _seconds = (_seconds + Time.deltaTime) % (_frameCount / _fps);
        int index = (int)(_seconds * _fps);
        int indexOffset = (index + _indexOffset) % _frameCount;

        _groundLeft.spriteName = _spriteNamePrefix + index;
        _groundRight.spriteName = _spriteNamePrefix + indexOffset;
    }
}
