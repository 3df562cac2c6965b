/*
 * Switches a UI element between two layouts. Index 0 is used for the left layout and index 1 for
 * the right, so _swapParams needs at least two entries. SetPosition applies the chosen layout's
 * sprite names, resizes each sprite with MakePixelPerfect, and moves the element to the layout's
 * local position.
 */
using UnityEngine;

public class SwapablePositionUI : MonoBehaviour
{
    [SerializeField]
    private SwapParam[] _swapParams;

    [System.Serializable]
    private class SwapSpriteParam
    {
        public UISprite sprite;
        public string spriteName;
    }

    [System.Serializable]
    private class SwapParam
    {
        public SwapSpriteParam[] sprites;
        public Vector3 position = Vector3.zero;
    }

    public void SetPosition(bool isRight)
    {
        int index = isRight ? 1 : 0;

        SwapParam param = _swapParams[index];

        foreach(SwapSpriteParam spriteParam in param.sprites)
        {
            spriteParam.sprite.spriteName = spriteParam.spriteName;
            spriteParam.sprite.MakePixelPerfect();
        }

        transform.localPosition = param.position;
    }
}
