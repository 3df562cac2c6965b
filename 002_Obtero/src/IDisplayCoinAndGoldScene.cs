using UnityEngine;

/// <summary>
/// コインとゴールドを表示するシーン用のInterface.
/// </summary>
internal interface IDisplayCoinAndGoldScene {

    /// <summary>
    /// ゴールド表示を更新.
    /// </summary>
    void UpdateGoldDisplay();

    /// <summary>
    /// コイン表示を更新.
    /// </summary>
    void UpdateCoinDisplay();
}
