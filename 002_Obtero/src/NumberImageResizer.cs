/*
 * Sizes each digit sprite by passing its pixel-perfect size and maxSize to Resizer.ResizeAspect; a
 * maxSize with any side zero or less falls back to base sizing.
 */
using UnityEngine;

public class NumberImageResizer : NumberImage
{
    [SerializeField]
    Vector2 maxSize;

    protected override void ResizeNumberImage(UISprite numSprite)
    {
        if (maxSize.x <= 0f || maxSize.y <= 0f)
        {
            base.ResizeNumberImage(numSprite);
            return;
        }

        numSprite.MakePixelPerfect();

        var oldSize = new Vector2(numSprite.width, numSprite.height);

        var size = (Vector2)Resizer.ResizeAspect(oldSize, maxSize);

        numSprite.width = (int)size.x;
        numSprite.height = (int)size.y;
    }
}
