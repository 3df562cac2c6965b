using System;
using UnityEngine;

/// <summary>
/// ダンジョンUIのからわる処理を定義したコントローラーのインターフェース.
/// </summary>
public interface IDungeonUIController
{
    /// <summary>
    /// ダンジョンUIの設定を行う.
    /// </summary>
    void Setup();

    /// <summary>
    /// ダンジョンUIの表示を行う.
    /// </summary>
    /// <param name="onShowComplete">表示完了コールバックデリゲート.</param>
    void Show( Action onShowComplete );

    /// <summary>
    /// ダンジョンUIの非表示を行う.
    /// </summary>
    /// <param name="onHideComplete">非表示完了コールバックデリゲート.</param>
    void Hide( Action onHideComplete );
}
