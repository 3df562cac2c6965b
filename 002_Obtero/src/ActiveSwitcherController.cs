/*
 * Holds a set of string keys and, on SwitchActive, turns each ActiveSwitcher under this object
 * (inactive ones included) on or off by whether its key is in the set. Keys can be added, removed
 * or cleared in any order; nothing changes until SwitchActive runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アクティブ状態のスイッチャーの制御係
/// <example>
/// キャラクター関連のアニメーションの切り替えやオブジェクトの切り替えなど、「状態を持ったオブジェクト」の切り替え
/// </example>
/// </summary>
public class ActiveSwitcherController : MonoBehaviour
{
    private HashSet<string> _keys = new HashSet<string>();

    /// <summary>
    /// Keyの追加
    /// </summary>
    /// <param name="key"></param>
    public void AddKey(string key)
    {
        _keys.Add(key);
    }

    /// <summary>
    /// Keyの削除
    /// </summary>
    /// <param name="key"></param>
    public void DeleteKey(string key)
    {
        _keys.Remove(key);
    }

    /// <summary>
    /// Keyのクリア
    /// </summary>
    public void ClearKey()
    {
        _keys.Clear();
    }

    /// <summary>
    /// trueIsActiveに従いアクティブ状態の切り替えを行います
    /// </summary>
    public void SwitchActive()
    {
        ActiveSwitcher[] switchers = GetComponentsInChildren<ActiveSwitcher>(true);
        if (switchers == null)
        {
            return;
        }
        foreach (ActiveSwitcher switcher in switchers)
        {
            // A switcher is active when key presence matches its trueIsActive flag: with
            // trueIsActive false and the key absent, false == false, so the switcher is shown.
            bool trueIsActive = _keys.Contains(switcher.key);
            switcher.gameObject.SetActive(switcher.trueIsActive == trueIsActive);
        }
    }
}
