/*
 * Sets up the shared parts of a dialog: title text and shadow color, one button per parameter set,
 * the background sprite, the border color and the layout tables. Each color or sprite name is a
 * fixed base name plus the suffix SpriteNameUtil gives for the color type, so one color type
 * switches them all together. Buttons from an earlier SetUp are destroyed first, and Format
 * destroys them too. Dialog calls SetUp before filling its body and repositioning; DialogXML calls
 * it once its XML body is built.
 */
using Beltelio.Scene;
using System.Collections.Generic;
using UnityEngine;

public class DialogBase : BaseScript
{
    const string _titleShadowColorName = "dialog_title_shadow";
    protected const string _txtColorName = "dialog_txt";
    const string _backgroundSpriteName = "window_bg_panel";
    const string _borderColorName = "dialog_border";
    const string _buttonSpriteName = "btn_l";

    [SerializeField]
    UILabel titleLabel;

    [SerializeField]
    Button buttonPrefab;

    //	上から下に並べるテーブル
    [SerializeField]
    UITable bodyContainerTable;

    //	左から右に並べるテーブル
    [SerializeField]
    UITable buttonContainerTable;

    [SerializeField]
    UIScrollBar _scrollBar;

    [SerializeField]
    UISprite _background;
    [SerializeField]
    UISprite _backgroundWithoutButton;
    [SerializeField]
    ColorSelector _borderColor;

    [HideInInspector]
    public List<Button> buttons = new List<Button>();

    public static Button.ButtonParams CreateSpriteButtonParams(string spriteName, SpriteNameUtil.ColorType colorType, System.Action onClicked = null)
    {
        string colorSuffix = SpriteNameUtil.GetColorSuffix(colorType);
        string spName = spriteName + colorSuffix;
        string bgSpName = _buttonSpriteName + colorSuffix;
        // A suffix S gives spName = spriteName + S and the button background btn_l + S.
        return new Button.ButtonParams(spName, onClicked, buttonSpriteName:bgSpName);
    }

    //	本文以外の情報をセットします
    public void SetUp(string title, List<Button.ButtonParams> buttonParamsList, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
    {
        string colorSuffix = SpriteNameUtil.GetColorSuffix(colorType);

        titleLabel.text = title;
        titleLabel.effectColor = ColorSelector.GetColorByName(_titleShadowColorName + colorSuffix); //	タイトルの影
        ClearButtons();

        foreach (Button.ButtonParams param in buttonParamsList)
        {
            GameObject buttonObject = NGUITools.AddChild(buttonContainerTable.gameObject, buttonPrefab.gameObject); //	ボタンをポンポンポン。
            // Buttons are named after the prefab plus a two-digit index: 00, 01 and so on.
            buttonObject.gameObject.name = buttonPrefab.gameObject.name + buttons.Count.ToString("00");
            Button button = buttonObject.GetComponent<Button>();
            button.SetUp(param);
            buttons.Add(button);
        }
        if (_scrollBar != null)
        {
            Color col = Color.white;
            if (_scrollBar.foregroundWidget != null)
            {
                col = _scrollBar.foregroundWidget.color;
                // Only alpha is zeroed, keeping each scroll bar widget's RGB.
                _scrollBar.foregroundWidget.color = new Color(col.r, col.g, col.b, 0);
            }
            if (_scrollBar.backgroundWidget != null)
            {
                col = _scrollBar.backgroundWidget.color;
                _scrollBar.backgroundWidget.color = new Color(col.r, col.g, col.b, 0);
            }
        }

        UISprite bg = _background;
        UISprite removeBg = _backgroundWithoutButton;
        // ボタンが0個かつ"Background without button"が設定されている場合 
        // 専用の"Background without button"を使用します
        if (buttons.Count == 0 && _backgroundWithoutButton != null)
        {
            bg = _backgroundWithoutButton;
            removeBg = _background;
        }
        //	背景をセットし、スプライトに色設定を適用する
        if (bg != null)
        {
            bg.gameObject.SetActive(true);
            bg.spriteName = _backgroundSpriteName + colorSuffix;
            if (_borderColor != null)
            {
                _borderColor.ColorName = _borderColorName + colorSuffix; //	枠の線を色設定から取得
            }
        }
        //	"Background without button"を使わない場合、非表示にする
        if (removeBg != null)
        {
            removeBg.gameObject.SetActive(false);
        }

        //	本文設定（存在する場合）.
        if (bodyContainerTable != null)
        {
            bodyContainerTable.Reposition();
        }

        buttonContainerTable.Reposition();
    }

    protected string SetUILabelColor(string rawBodyText, string colorName)
    {
        Color32 color = (Color32)ColorSelector.GetColorByName(colorName);

        // Each channel becomes two hex digits: (255, 128, 0) gives "FF8000", and the result is
        // "[FF8000]text[-]", NGUI color markup that ends at [-].
        string convertedColor = string.Format("{0,0:X2}{1,0:X2}{2,0:X2}", color.r, color.g, color.b);

        return string.Format("[{0}]{1}[-]", convertedColor, rawBodyText);
    }

    public void Reposition()
    {
        if (bodyContainerTable != null)
        {
            bodyContainerTable.Reposition();
        }

        buttonContainerTable.Reposition();
    }

    void ClearButtons()
    {
        if (buttons == null || buttons.Count == 0)
            return;

        foreach (Button button in buttons)
        {
            if (button != null && button.gameObject != null)
            {
			    Debug.Log(button.name);
                // Destroy takes effect only at the end of the frame, so the button is detached
                // first to keep it out of the table Reposition later in the same SetUp.
                button.transform.parent = null;
                GameObject.Destroy(button.gameObject);
            }
        }
        buttons.Clear();
    }

    public override void Format()
    {
        // Buttons are destroyed before the base Format runs.
        ClearButtons();

        base.Format();
    }
}
