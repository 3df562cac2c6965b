/*
 * Describes one page as set up in the inspector. It lists the panels in order, which panel index
 * shows the caption and for how long, whether the page advances on its own or on a tap, and the
 * names of its next-page buttons. Every value is exposed read-only, and ComaPage carries caption,
 * timing and next-page properties of the same kinds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComaPageDefinition : MonoBehaviour
{
    /// <summary>
    /// 進むボタンの種類
    /// </summary>
    public enum ShowNextPageType
    {
        Auto,   // 自動で次へ進む
        Tap,    // ユーザーのタッチで次へ進む
    }

    /// <summary>
    /// ボタンの用途名
    /// </summary>
    public enum NextPageButtonName
    {
        Next,   // 次へ
        Back,   // 戻る
    }

    [SerializeField]
    private List<ComaData> _comas;
    public List<ComaData> comas { get { return _comas; } }

    [SerializeField]
    private int _displayCaptionComaIndex; // 字幕を表示するコマのインデックス
    public int displayCaptionComaIndex { get { return _displayCaptionComaIndex; } }

    [SerializeField]
    private float _displayCaptionTime; // 字幕を表示する時間
    public float displayCaptionTime { get { return _displayCaptionTime; } }

    [SerializeField]
    private ShowNextPageType _showNextPage; // 次へボタンのタイプ
    public ShowNextPageType showNextPage { get { return _showNextPage; } }

    [SerializeField]
    private NextPageButtonName[] _nextPageButtonNames; // 次ページへ進むボタンの名前の列
    public NextPageButtonName[] nextPageButtonNames { get { return _nextPageButtonNames; } }

}
