/*
 * Fills a dialog that has a body text and an optional note. The base SetUp sets the title, buttons
 * and background, then the body and note are written. Finally the tables are repositioned and the
 * scroll view position is reset.
 */
using Beltelio.Scene;
using System.Collections.Generic;
using UnityEngine;

public class Dialog : DialogBase
{
    [SerializeField]
    UIScrollView scrollView;

    [SerializeField]
    UILabel bodyLabel;

    [SerializeField]
    UILabel noteLabel;
    [SerializeField]
    GameObject noteObject;

    [SerializeField]
    ColorSelector _noteColor;
    private string _noteBgColorName = "dialog_note_bg";

    public void SetUp(string title, string body, List<Button.ButtonParams> buttonParamsList, string note = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default)
    {
        //	初期化とタイトル・ボタンセット.
        SetUp(title, buttonParamsList, colorType);
        //	本文のセット.
        string colorSuffix = SpriteNameUtil.GetColorSuffix(colorType);
        string colorName = _txtColorName + colorSuffix;
        string noteBgColorName = _noteBgColorName + colorSuffix;
        if (bodyLabel != null)
        {
            // With encoding on, the label is set to white so the color markup around the text
            // decides its tint; the color name is "dialog_txt" plus the color-type suffix.
            if (bodyLabel.supportEncoding)
            {
                bodyLabel.color = Color.white;
                bodyLabel.text = SetUILabelColor(body, colorName);
            }
            else
            {
                bodyLabel.text = body;
            }
        }

        //	注釈セット.
        if (noteObject != null)
        {
            // The note is hidden when it is null or empty or when its label or color selector is
            // unset.
            if (_noteColor == null || noteLabel == null || string.IsNullOrEmpty(note))
            {
                noteObject.SetActive(false);
            }
            else
            {
                _noteColor.ColorName = noteBgColorName;

                if (noteLabel.supportEncoding)
                {
                    noteLabel.text = SetUILabelColor(note, colorName);
                }
                else
                {
                    noteLabel.text = note;
                }
                noteObject.SetActive(true);
            }
        }

        Reposition();

        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
    }
}
