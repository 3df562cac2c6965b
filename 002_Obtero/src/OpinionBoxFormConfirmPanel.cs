/*
 * Rebuilds the confirm page from the checked categories and the typed text, then sizes the text
 * area and its scroll clip to the space left over. CopyToConfirm clears the old rows, clones one
 * row per checked box, sets the text and lays out the tables. The content table's reposition event
 * runs OnConfirmRepositon once; it unhooks itself and starts a coroutine that waits for the frame
 * to end before reading the widget heights.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

public class OpinionBoxFormConfirmPanel : BaseScript
{
    /// <summary>
    /// The fixed height of the whole page; the text area gets whatever the category list and the
    /// caption leave.
    /// </summary>
    private static readonly int _contentHeight = 666;
    private static readonly int _scrollViewWidth = 526;
    private static readonly int _scrollViewHeightOffset = 8;
    private static readonly int _scrollBarOffsetForground = 18;
    private static readonly int _scrollBarOffsetBackground = 28;

    [SerializeField]
    private OpinionBoxFormCategoryItem _categoryItemPrefab;

    [SerializeField]
    private UITable _categoryItemTable;

    [SerializeField]
    private UILabel _inputText;

    [SerializeField]
    private UITable _contentTable;

    [SerializeField]
    private UIWidget _categoryWidget;

    [SerializeField]
    private UIWidget _captionWidget;

    [SerializeField]
    private UISprite _inputBackground;

    [SerializeField]
    private UISprite _scrollBarBackground;

    [SerializeField]
    private UISprite _scrollBarForground;

    [SerializeField]
    private UIPanel _scrollViewPanel;

    public void CopyToConfirm(List<OpinionBoxFormScene.CheckBoxAndCategory> checkBoxs, string inputText)
    {
        ResetConfirm();
        
        int count = 0;
        foreach (var checkBoxAndCategory in checkBoxs)
        {
            if (checkBoxAndCategory.checkBox.value)
            {
                var item = ObjectUtil.CloneGameObject(_categoryItemPrefab, _categoryItemTable.transform);
                // "{00}" is format index 0, so the rows are named "0.CategoryItem:",
                // "1.CategoryItem:" and so on in the order they are checked.
                item.name = string.Format("{00}.CategoryItem:", count);
                count++;

                item.SetLabel(OpinionBoxFormScene.CategoryToLabelText(checkBoxAndCategory.category));
            }
        }

        _inputText.text = inputText;
        
        _categoryItemTable.Reposition();
        // The handler is added on every call and removed the first time it runs, so it fires once
        // for each CopyToConfirm.
        _contentTable.onReposition += OnConfirmRepositon;
        _contentTable.repositionNow = true;
    }

    void OnConfirmRepositon()
    {
        // Stops if the panel was destroyed before the table finished its layout.
        if (this == null || isDestroiedObject)
        {
            return;
        }

        _contentTable.onReposition -= OnConfirmRepositon;

        StartCoroutine(CoSetConfirmHeight());
    }

    IEnumerator CoSetConfirmHeight()
    {
        if (this == null || isDestroiedObject)
        {
            yield break;
        }

        // Waits for the end of the frame so the category and caption widgets report their new
        // heights.
        yield return new WaitForEndOfFrame();

        // Example: a category list of 100 and a caption of 60 give 506. The bar background is then
        // 478, the foreground 488 and the scroll view 498, and the clip range is (0, -249, 526,
        // 498), which puts its top edge at 0.
        int height = (_contentHeight - _categoryWidget.height - _captionWidget.height);

        _inputBackground.height = height;
        _scrollBarBackground.height = height - _scrollBarOffsetBackground;
        _scrollBarForground.height = height - _scrollBarOffsetForground;

        int scrollViewHeight = height - _scrollViewHeightOffset;
        _scrollViewPanel.clipRange = new Vector4(0, -scrollViewHeight / 2, _scrollViewWidth, scrollViewHeight);
    } 

    void ResetConfirm()
    {
        List<Transform> transformList = _categoryItemTable.children;
        for (int i = 0; i < transformList.Count; i++)
        {
            // Rows are destroyed at once rather than at the end of the frame, so the old rows are
            // gone before the new clones are laid out.
            DestroyImmediate(transformList[i].gameObject);
        }

        // Returns the scroll view to its top for the new content.
        _scrollViewPanel.transform.localPosition = Vector3.zero;
    }
}
