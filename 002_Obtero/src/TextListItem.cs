/*
 * List row that shows one string: the parameter carries the text, plus the select callback and
 * value for the base, and SetUp copies the text into the label.
 */
using UnityEngine;

/// <summary>
/// テキストのリストアイテムのクラス
/// </summary>
public class TextListItem : ListItemBase
{
    public UILabel label; // テキストアイテムのLabel
    
    /// <summary>
    /// テキストのリストアイテムパラメータのクラス
    /// </summary>
    public class TextListItemParam : ListItemParam
    {
        public string text; // ラベルのテキスト

        /// <summary>
        /// テキストのリストアイテムパラメータのクラスを生成する
        /// </summary>
        public TextListItemParam(string text, System.Action<System.Object> onSelect, System.Object val = null)
            : base(val, onSelect)
        {
            this.text = text;
        }
    }

    /// <summary>
    /// リストアイテムが作成された時に行う処理
    /// アイテムを更新する
    /// </summary>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // A parameter of another type throws here; a null one passes the cast and leaves the label
        // unchanged.
        TextListItemParam listItemParams = (TextListItemParam)listItemParam;

        if (listItemParams != null)
        {
            // ラベルを変更する
            label.text = listItemParams.text;
        }
    }
}
