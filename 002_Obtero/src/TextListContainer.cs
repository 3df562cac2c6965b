/*
 * Fills a list with text rows: Add creates one row and sets it up, and Set asks the base for one
 * row per parameter and sets each row from the parameter at the same index.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// テキストのリストのクラス
/// </summary>
public class TextListContainer : ListContainerBase
{
    /// <summary>
    /// テキストアイテムを追加する
    /// </summary>
    public void Add(TextListItem.TextListItemParam listItemParams)
    {
        TextListItem listItem = this.CreateListItem<TextListItem>(true);

        listItem.SetUp(listItemParams);
    }

    /// <summary>
    /// リストにテキストアイテムをセットする
    /// </summary>
    public void Set(List<TextListItem.TextListItemParam> listItemParams, bool reposition)
    {
        // Pairs by index: the loop runs over the returned items, so it expects no more of them
        // than listItemParams.Count.
        List<ListItemBase> items = this.Set<TextListItem>(listItemParams.Count, reposition);

        for (int i = 0; i < items.Count; i++)
        {
            TextListItem textListItem = (TextListItem)items[i];
            textListItem.SetUp(listItemParams[i]);
        }
    }
}
