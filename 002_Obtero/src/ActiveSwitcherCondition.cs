/*
 * Shows or hides one target GameObject according to a list of string comparisons, which are judged
 * by a delegate this class does not implement.
 * ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren assigns both delegates.
 * ActiveSwitch can be called directly. When updateInterval is positive, it also repeats from
 * OnEnable until OnDisable. When the check reports a null referenced value and ignoreNullCheck is
 * off, the null handler runs instead of the plain SetActive.
 */
using System;
using UnityEngine;

/// <summary>
/// アクティブ状態のスイッチャー_状態
/// <example>
/// targetがmessageText.textで、changeConditionがmsgType == MsgType.ERROR など
/// </example>
/// </summary>
public class ActiveSwitcherCondition : MonoBehaviour
{
    public GameObject target = null; // 非表示、表示対象
    public GameObject defaultTarget = null; // 初期値および、targetの値がnullの場合の代替用のオブジェクト
    public ConditionParam[] conditions = new ConditionParam[0]; // 比較条件
    /// <summary>
    /// パラメータの比較。
    /// <param>条件</param>
    /// <param>ORならtrue、ANDならfalse</param>
    /// <param>参照先の値がnullの場合のフラグ</param>
    /// <returns>activeがtrueならtrue</returns>
    /// </summary>
    public CheckConditionDelegate checkConditionFuction;
    /// <summary>
    /// Passed through to the check delegate: true joins the conditions with OR, false joins them
    /// with AND.
    /// </summary>
    public bool isOr = true;
    /// <summary>
    /// Defaults to true, so the null handler is skipped unless this is turned off in the inspector.
    /// </summary>
    public bool ignoreNullCheck = true; // nullチェックを無視
    public HandleNullValueDelegate handleNullValueFunction;
    /// <summary>
    /// 更新間隔
    /// </summary>
    public float updateInterval = 0f; // 更新間隔
    bool _isInit = false;

    /// <summary>
    /// 比較条件
    /// </summary>
    [Serializable]
    public class ConditionParam
    {
        public CompareValueParam compareValueA = new CompareValueParam();
        public CompareValueParam compareValueB = new CompareValueParam();
        public string compareOperator = string.Empty;
    }

    [Serializable]
    public class CompareValueParam
    {
        public bool isReplace = false;
        public string value = string.Empty;
    }

    /// <summary>
    /// 条件判断用デリゲート
    /// </summary>
    /// <param name="conditions"></param>
    /// <param name="isOr"></param>
    /// <param name="isNull"></param>
    /// <returns></returns>
    public delegate bool CheckConditionDelegate(ConditionParam[] conditions, bool isOr, out bool isNull);

    /// <summary>
    /// 値がnullの場合呼ばれるデリゲート
    /// </summary>
    /// <param name="target"></param>
    /// <param name="defaultTarget"></param>
    public delegate void HandleNullValueDelegate(GameObject target, GameObject defaultTarget);

    void OnEnable()
    {
        if (defaultTarget != null)
        {
            // The fallback object is hidden again each time this component is enabled; only the
            // null handler shows it.
            defaultTarget.SetActive(false);
        }

        // A zero or negative interval starts no repeat, so the target then changes only when
        // ActiveSwitch is called from outside; a positive interval runs the first check at once,
        // with zero delay.
        if (0.0f < updateInterval)
        {
            InvokeRepeating("ActiveSwitch", 0.0f, updateInterval);
        }
    }

    void OnDisable()
    {
        CancelInvoke("ActiveSwitch");
    }

    void OnDestroy()
    {
        checkConditionFuction = null;
    }

    /// <summary>
    /// 判定
    /// </summary>
    public void ActiveSwitch()
    {
        // Until a check delegate is assigned, every call only logs and returns, and the target
        // keeps its current state.
        if (checkConditionFuction == null)
        {
            Debug.Log("checkCondition的授權為null。");
            return;
        }

        if (target != null)
        {
            bool isNull; // 参照先が空だったかどうか
            bool isEnable = checkConditionFuction(conditions, isOr, out isNull); // 表示対象がtrueならtrue

            // All three must hold for the null path; otherwise the check result alone decides,
            // even when isNull is true.
            if (!ignoreNullCheck && isNull && handleNullValueFunction != null)
            {
                handleNullValueFunction(target, defaultTarget);
            }
            else
            {
                target.SetActive(isEnable);
            }
        }
    }
}
