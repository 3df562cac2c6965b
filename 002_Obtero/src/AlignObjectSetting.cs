/*
 * Holds serialized settings for following a target transform: per-axis freeze, target pivot,
 * offset, and the run-once and auto flags. No code in this class reads them.
 */
using System;
using UnityEngine;

/// <summary>
/// 対象の座標に追従
/// </summary>
public class AlignObjectSetting : MonoBehaviour
{
    [Serializable]
    public class Freeze
    {
        public bool x;
        public bool y;
    }

    public Transform target;
    public bool runOnlyOnce;//一回のみ実行 or LateUpdate毎に実行
    public Freeze freeze;
    public UIWidget.Pivot pivot = UIWidget.Pivot.Center; // ターゲットのピボット
    public Vector3 offset = Vector3.zero;
    public bool auto = true;
}
