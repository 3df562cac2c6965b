/*
 * Plays a flipbook on one NGUI sprite. Play gathers the atlas sprite names that start with mPrefix
 * and sorts them. A coroutine then shows one name per frame interval and ends on the _blank
 * sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmokeEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] public int depth;
    [SerializeField] private UISprite mSprite;
    [SerializeField] private string mPrefix;
    [SerializeField] private int fps;

    private List<string> _mSpriteNames = new List<string>();
    private int _animationCount;
    private float _duration;

    public void Play()
    {
        // Seconds per frame, so fps 20 gives 0.05; fps must be above zero.
        _duration = 1f / fps;
        RebuildSpriteList();
        mSprite.depth = depth;
        _animationCount = 0;
        StartCoroutine(CoPlayAnimation());
    }

    private IEnumerator CoPlayAnimation()
    {
        while (true)
        {
            if (_animationCount >= _mSpriteNames.Count)
            {
                mSprite.spriteName = "_blank";
                mSprite.MakePixelPerfect();
                yield break;
            }

            mSprite.spriteName = _mSpriteNames[_animationCount];
            mSprite.MakePixelPerfect();
            _animationCount++;

            yield return new WaitForSeconds(_duration);
        }
    }

    void RebuildSpriteList()
    {
        _mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UISpriteData> sprites = mSprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UISpriteData sprite = sprites[i];
                
                // An empty or null prefix takes every sprite in the atlas.
                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
                {
                    _mSpriteNames.Add(sprite.name);
                }
            }

            // Frames play in sorted name order, which matches numeric order only when the numbers
            // share a width, as in smoke_01 to smoke_12.
            _mSpriteNames.Sort();
        }
    }
}
