/*
 * Controls a group of SpriteAnimationObject lines together. They are hidden in Awake, then shown
 * and played by Play, which Init calls when _autoPlay is set, and hidden by Stop. Setting depth
 * pushes the value to every line.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class LineEffectObject : BaseScript
{
    [SerializeField]
    SpriteAnimationObject[] _lines;
    [SerializeField]
    bool _autoPlay;
    [SerializeField]
    int _depth;

    public int depth
    {
        set
        {
            _depth = value;
            foreach (var line in _lines)
            {
                line.depth = _depth;
            }
        }
        get { return _depth; }
    }
    
    public override void Awake()
    {
        base.Awake();

        foreach (var line in _lines)
        {
            line.gameObject.SetActive(false);
        }
    }

    public override void Init()
    {
        base.Init();
        if (_autoPlay)
        {
            Play();
        }
    }

    public void Play()
    {
        // Assigning the property to itself pushes the stored depth, e.g. the serialized value, to
        // all lines before they appear.
        depth = depth;

        foreach (var line in _lines)
        {
            line.gameObject.SetActive(true);
            line.Play();
        }
    }

    public void Stop()
    {
        // Stop only deactivates the lines. It calls nothing on the animations themselves.
        foreach (var line in _lines)
        {
            line.gameObject.SetActive(false);
        }
    }
}
