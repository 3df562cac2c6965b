/*
 * Lays out a title bar from a label, a background sprite and an icon, and picks one of three
 * styles by name; unknown or null names get the basic style. Each style sets the label first,
 * because the background width is derived from the label's width plus fixed padding.
 */
using UnityEngine;
using Beltelio.Util;

public class XMLTitle : MonoBehaviour
{
    [SerializeField]
    private UISprite _iconSprite;
    [SerializeField]
    private UISprite _bgSprite;
    [SerializeField]
    private UILabel _label;

    /// <summary>
    /// A 100-wide label gives a 163-wide background, or 153 in the error style.
    /// </summary>
    private const int paddingLeft = 40;
    private const int paddingRight = 23;

    public void SetParam(string title, string style)
    {
        switch(style)
        {
            case "koshien":
                SetKoshienTitle(title);
                break;
            case "error":
                SetErrorTitle(title);
                break;
            case "basic": default:
                SetBasicTitle(title);
                break;
        }
    }

    /// <summary>
    /// 甲子園の場合のタイトルバーの設定
    /// </summary>
    /// <param name="title"></param>
    public void SetKoshienTitle(string title)
    {
        //1. Label設定
        _label.text = title;
        // The label is refreshed and made pixel perfect before its width is read below for the
        // background.
        _label.Update();
        _label.MakePixelPerfect();

        //2. bg設定
        _bgSprite.color = ColorUtil.RGBAToColor(0xFF,0x82,0x0A,0xFF);
        _bgSprite.transform.localPosition = Vector3.zero;
        _bgSprite.width = _label.width + paddingLeft + paddingRight;

        //3. Icon設定
        _iconSprite.spriteName = "icon_ball_30px";
        _iconSprite.transform.localPosition = new Vector3(3,0,0);
        _iconSprite.Update();
        _iconSprite.MakePixelPerfect();
    }

    /// <summary>
    /// エラー時のタイトル設定
    /// </summary>
    /// <param name="title"></param>
    public void SetErrorTitle(string title)
    {
        //1. Label設定
        _label.text = title;
        _label.Update();
        _label.MakePixelPerfect();
        
        //2. bg設定
        _bgSprite.color = ColorUtil.RGBAToColor(0xDF,0x2F,0x00,0xFF);
        // The background moves 10 to the right here, and its width below drops by the same 10.
        _bgSprite.transform.localPosition = new Vector3(10, 0, 0);
        _bgSprite.width = _label.width + paddingLeft + paddingRight - 10;

        //3. Icon設定
        _iconSprite.spriteName = "icon_cone";
        _iconSprite.transform.localPosition = new Vector3(0, 1, 0);
        // The icon is refreshed after its sprite name changes and then made pixel perfect.
        _iconSprite.Update();
        _iconSprite.MakePixelPerfect();
    }

    /// <summary>
    /// 基本のスタイルでタイトルを設定
    /// </summary>
    /// <param name="title"></param>
    public void SetBasicTitle(string title)
    {
        //1. Label設定
        _label.text = title;
        _label.Update();
        _label.MakePixelPerfect();

        //2. bg設定
        _bgSprite.color = ColorUtil.RGBAToColor(0x30,0x6C,0xFF,0xFF);
        _bgSprite.transform.localPosition = Vector3.zero;
        _bgSprite.width = _label.width + paddingLeft + paddingRight;

        //3. Icon設定
        _iconSprite.spriteName = "icon_ball_30px";
        _iconSprite.transform.localPosition = new Vector3(3,0,0);
        _iconSprite.Update();
        _iconSprite.MakePixelPerfect();
    }
}
