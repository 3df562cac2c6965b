/*
 * Picks the frame from Time.realtimeSinceStartup rather than summing frame deltas. The animation
 * therefore keeps its pace when the time scale changes, and instances with the same fps and frame
 * count show the same frame at the same moment. The frame list is rebuilt on Start and whenever
 * namePrefix changes to a different value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpriteAnimationRealTime : MonoBehaviour
{
    [SerializeField]
    UISprite _sprite;

    [SerializeField]
    int _fps = 30;

    [SerializeField]
    string _prefix = string.Empty;

    List<string> _spriteNames = new List<string>();

    public int frames
    {
        get { return _spriteNames.Count; }
    }

    public int framesPerSecond
    {
        get { return _fps; }
        set { _fps = value; }
    }

    public string namePrefix
    {
        get { return _prefix; }
        set
		{
            if (_prefix != value)
			{
                _prefix = value;
                RebuildSpriteList();
            }
        }
    }

    void Start()
	{
        RebuildSpriteList();
    }

    protected virtual void Update()
	{
        if (_spriteNames.Count > 1 && _fps > 0f)
        {
            float floatIndex = Time.realtimeSinceStartup;
            // At 30 fps and 2.51 seconds, ceil(75.3) = 76; with 8 frames, 76 % 8 = 4.
            int index = Mathf.CeilToInt(floatIndex * _fps);
            index = index % frames;
            _sprite.spriteName = _spriteNames[index];
            _sprite.MakePixelPerfect();
        }
    }

    void RebuildSpriteList()
    {
        _spriteNames.Clear();

        // A missing sprite or atlas leaves the list empty, which Update then skips.
        if (_sprite !=  null &&
            _sprite.atlas != null)
        {
            List<UISpriteData> list = _sprite.atlas.spriteList;
    
            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                UISpriteData sprite = list[i];
    
                if (String.IsNullOrEmpty(_prefix) ||
                    sprite.name.StartsWith(_prefix))
                {
                    _spriteNames.Add(sprite.name);
                }
            }
            _spriteNames.Sort();
        }
    }
}
