/*
 * Shows long text across several labels in a UITable, with a fixed number of lines per label.
 * SetText lets _baseLabel wrap the whole text, reads the wrapped lines and clears it again. It
 * then groups the lines in chunks of _linePerLabel, puts each chunk into a label from GetLabel,
 * and repositions the table. Labels are pooled in _labels: hidden ones are reused, and new ones
 * are cloned from _baseLabel only when none is free. FormatLabels empties and hides every pooled
 * label before each fill.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// UIハングテキスト
/// 文字数の多いテキストを表示したい時に使う
/// UITableのタッチイベント受け取るようにリストボックスとかのスクリプト改修した記憶
/// </summary>
public class UILongText : MonoBehaviour {

    [SerializeField] UILabel _baseLabel;
    [SerializeField] UITable _table;
    [SerializeField] List<UILabel> _labels;

    [SerializeField] int _linePerLabel = 5;

    void Awake() {
        FormatLabels();
    }

    /// <summary>
    /// ラベルの中身空にして動的ラベルを全部非表示
    /// </summary>
    void FormatLabels() {
        foreach ( var l in _labels ) {
            l.text = null;
            l.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// セットテキスト
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetText( string text ) {

        FormatLabels();
        if ( string.IsNullOrEmpty( text ) ) return;

        _baseLabel.text = text;
        // processedText is the text after the label's own wrapping, so splitting on newlines gives
        // the lines as displayed rather than only the source lines.
        string baseText = _baseLabel.processedText;
        _baseLabel.text = null;
        string[] lines = baseText.Split( '\n' );
        var labelLines = new List<string>();

        // String数に合わせて新規のラベルに格納していく
        for ( int i = 0; i < lines.Length; ++i ) {
            var line = lines[i];
            if ( line.Length == 0 ) line = " ";
            labelLines.Add( line );
            if ( _linePerLabel <= labelLines.Count || i == lines.Length - 1 ) {
                var builder = new StringBuilder();
                for ( int j = 0; j < labelLines.Count; ++j ) {
                    builder.Append( labelLines[j] );
                    if ( j < labelLines.Count - 1 ) builder.Append( "\n" );
                }

                var targetLabel = GetLabel();
                targetLabel.transform.parent = _table.transform;
                // The name carries the index of the chunk's last line, zero-padded, for example
                // Label_00004 and then Label_00009, so names sort in text order.
                targetLabel.name = string.Format( "Label_{0:00000}", i );
                targetLabel.text = builder.ToString();

                labelLines.Clear();
            }
        }

        // テーブルを並び替え
        _table.Reposition();
    }

    /// <summary>
    /// ラベル取得
    /// </summary>
    /// <returns>The label.</returns>
    UILabel GetLabel() {
        UILabel label = _labels.Find( m => !m.gameObject.activeSelf );
        if ( label == null )
            label = CreateLabel();

        label.gameObject.SetActive( true );
        return label;
    }

    /// <summary>
    /// ラベル生成
    /// </summary>
    /// <returns>The label.</returns>
    UILabel CreateLabel() {
        // The clone copies _baseLabel's settings. Adding it to _labels lets FormatLabels hide it
        // on the next call, so the pool only grows.
        var tmpGo = GameObject.Instantiate<GameObject>( _baseLabel.gameObject );
        tmpGo.transform.parent = _table.transform;
        tmpGo.transform.localScale = Vector3.one;
        tmpGo.transform.localPosition = Vector3.zero;
        var tmpLabel = tmpGo.GetComponent<UILabel>();
        _labels.Add( tmpLabel );
        return tmpLabel;
    }
}
