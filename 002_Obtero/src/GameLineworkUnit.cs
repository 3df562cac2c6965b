/*
 * Wraps a line sprite and its glow, each driven by a sprite animation, and sets their depth,
 * colour and restart together.
 */
using UnityEngine;

public class GameLineworkUnit : MonoBehaviour
{
    [SerializeField]
    UISprite _lineSprite;
    [SerializeField]
    UISpriteAnimation _lineSpriteAnimation;
    [SerializeField]
    UISprite _lineGlowSprite;
    [SerializeField]
    UISpriteAnimation _lineGlowSpriteAnimation;
    
    public bool isPlaying
    {
        get
        {
            // Reports playing only while both animations run, so it turns false as soon as either
            // one stops.
            return _lineSpriteAnimation.isPlaying && _lineGlowSpriteAnimation.isPlaying;
        }
    }

    public int GetCount()
    {
        // Parses the glow frame number from the sprite name after removing the prefix; for
        // example, prefix line_ and sprite line_12 give 12, and a non-numeric remainder throws.
        return int.Parse(_lineGlowSprite.spriteName.Replace(_lineGlowSpriteAnimation.namePrefix, string.Empty));
    }

    public void Init(int depth)
    {
        _lineSprite.depth = depth;
        _lineGlowSprite.depth = depth;
    }

    public void SetUp(Color color)
    {
        _lineSprite.color = color;
        _lineSpriteAnimation.Reset();
        _lineSprite.gameObject.SetActive(true);
        
        _lineGlowSprite.color = color;
        _lineGlowSpriteAnimation.Reset();
        _lineGlowSprite.gameObject.SetActive(true);
    }
}
