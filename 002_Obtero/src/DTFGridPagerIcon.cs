/*
 * Shows one page dot, switching its sprite by name between the on and off images and resizing it
 * to that sprite's pixel size.
 */
using UnityEngine;

public class DTFGridPagerIcon : MonoBehaviour
{
    static readonly string onSpriteName = "pager_on";
    static readonly string offSpriteName = "pager_off";

    [SerializeField] private UISprite _ball;

    public void SetActive(bool value)
    {
        _ball.spriteName = value ? onSpriteName : offSpriteName;
        _ball.MakePixelPerfect();
    }

    public void MarkAsChangedLite()
    {
        _ball.MarkAsChangedLite();
    }
}
