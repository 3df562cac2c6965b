/*
 * Supplies the comparison and null-handling logic that ActiveSwitcherCondition components delegate
 * to. FindAndSetReplaceFunctionInChildren wires CheckCompare and HandleNull into every switcher
 * under a root and can run each switcher once. CheckCompare folds the conditions with AND or OR
 * through Compare. Compare resolves each side, replacing placeholder strings through a
 * SourceReplacer, then tries long, then float, then ordinal string comparison. The static fields
 * _replacer and _isInfoValueNull carry state between these calls, so the null flag is only
 * meaningful right after a Compare.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// アクティブ状態のスイッチャーの条件処理群
/// </summary>
public static class ActiveSwitcherConditionProcess
{
    private delegate bool CompareValueDelegate(string valueA, string valueB, out int status);
    private const int COMPARE_VALUE_EQUAL = 0;
    private const int COMPARE_VALUE_POSITIVE = 1;
    private const int COMPARE_VALUE_NEGATIVE = -1;
    /// <summary>
    /// Any value containing text between "&lt;:" and ":&gt;" is sent for replacement, even when
    /// isReplace is false.
    /// </summary>
    private const string ReplaceFormat = "<:.*:>";

    static bool _isInfoValueNull = false;
    static SourceReplacer _replacer;
    // 比較する値の型
    static CompareValueDelegate[] _compareValues = new CompareValueDelegate[] { CompareValueByLong, CompareValueByFloat, CompareValueByString };

    /// <summary>
    /// 子階層にあるものを探し、「コンポーネントにある関数をデリゲート」し、なおかつ「リスト型に変換」する。
    /// </summary>
    /// <param name="target"></param>
    /// <param name="withCallFunction"></param>
    /// <returns></returns>
    public static List<ActiveSwitcherCondition> FindAndSetReplaceFunctionInChildren(GameObject target, bool withCallFunction = false, SourceReplacer replacer = null)
    {
        // Awake内では、GetComponentをするのは多少なりともオーバーヘッドがかかる処理なので、処理の流れ上それがわかっていても処理を分けておいた感じ。
        _replacer = replacer;
        // The static _replacer set just above is used by the immediate ActiveSwitch calls below
        // and is cleared before returning, so later checks fall back to
        // SourceReplacer.GetInstance(). Passing true also picks up switchers on inactive children.
        var switchers = target.GetComponentsInChildren<ActiveSwitcherCondition>(true);
        foreach (var element in switchers)
        {
            element.checkConditionFuction = CheckCompare;
            element.handleNullValueFunction = HandleNull;
        }

        // Without this flag the targets keep their current state until each switcher's next
        // ActiveSwitch, for example from its own repeat timer.
        if (withCallFunction)
        {
            foreach (var element in switchers)
            {
                element.ActiveSwitch();
            }
        }

        _replacer = null;
        return new List<ActiveSwitcherCondition>(switchers);
    }

    /// <summary>
    /// 置換用文字の取得
    /// </summary>
    /// <param name="baseValue"></param>
    /// <returns></returns>
    private static string GetReplacedValue(string baseValue)
    {
        // Lazily caches the shared instance; it stays cached until the next
        // FindAndSetReplaceFunctionInChildren call resets the field.
        if (_replacer == null)
        {
            _replacer = SourceReplacer.GetInstance();
        }

        // nullのチェックに関してはAPIから行う。ビューから行うと良くないので。
        return _replacer.Replace(baseValue, out _isInfoValueNull);
    }

    /// <summary>
    /// ターゲットがnullの場合の処理
    /// </summary>
    /// <param name="target"></param>
    /// <param name="defaultTarget"></param>
    private static void HandleNull(GameObject target, GameObject defaultTarget)
    {
        // Hides the target first, then reports the null reference with the last shown event id. It
        // then shows the fallback object if one exists; with no fallback, it opens an OK dialog
        // whose button changes to the MyPageMainScene scene.
        target.SetActive(false);
        Obtero.Service.ErrorServiceGenerated.New().Report("EventAssetBundleViewScene", null, "參照Information的Null値. EventID:" + Obtero.Service.EventServiceGenerated.New().GetState().lastShowEventId, null, null, null, () => { }, (Obtero.Models.Data.Metadata metadata) => { });
        if (defaultTarget != null)
        {
            defaultTarget.SetActive(true);
        }
        else
        {
            // 最悪、強制的にマイページに送る。
            string errorTitle = Localization.instance.Get("error_title");
            string errorMessage = Localization.instance.Get("event_page_null_error_content");
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(errorTitle, errorMessage, SystemMessageManager.DialogButtonType.Ok, BackToBackground, SeId.Button);
        }
    }

    /// <summary>
    /// マイページに戻る。
    /// </summary>
    private static void BackToBackground()
    {
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageMainScene>();
    }

    /// <summary>
    /// 結合した条件のチェック：Andの場合は一つでもfalseならfalse、Orの場合は一つでもtrueならばtrue
    /// </summary>
    /// <param name="conditions"></param>
    /// <param name="isOr"></param>
    /// <param name="isNull"></param>
    /// <returns></returns>
    private static bool CheckCompare(ActiveSwitcherCondition.ConditionParam[] conditions, bool isOr, out bool isCompareValueNull)
    {
        // The null flag comes from the last replacement done in Compare. A condition that does not
        // use replacement leaves the static _isInfoValueNull as false.
        isCompareValueNull = false; // 将参考值设为没有值。
        // With no conditions the loops do not run: OR returns false, AND returns true, and the
        // null flag stays false.
        bool isEnable;
        if (isOr)
        {
            isEnable = false; // fale || true　の「|| true」で使用。
            // OR
            foreach (var condition in conditions)
            {
                if (Compare(condition))
                {
                    isEnable = true;
                    // The matching condition's own flag replaces whatever the earlier,
                    // non-matching conditions set.
                    isCompareValueNull = _isInfoValueNull; // 参考値がnullかどうかをチェック。
                    break; // 一つでもtrueがあればOne More true で終了。
                }

                // A condition that failed but hit a null reference sets the flag, and the loop
                // keeps looking for a match.
                if (_isInfoValueNull && !isCompareValueNull)
                {
                    isCompareValueNull = true;
                }
            }
        }
        else
        {
            // AND
            isEnable = true; // true && false の「&& false」で使用。
            foreach (var condition in conditions)
            {
                if (!Compare(condition))
                {
                    isEnable = false;
                    // The failing condition's own flag replaces whatever the earlier, passing
                    // conditions set.
                    isCompareValueNull = _isInfoValueNull;// 参考値がnullかどうかをチェック。
                    break; // 一つでもfalseがあればOne More Falseで終了
                }

                // A condition that passed but hit a null reference sets the flag while the loop
                // continues.
                if (_isInfoValueNull && !isCompareValueNull)
                {
                    isCompareValueNull = true;
                }
            }
        }

        return isEnable;
    }

    /// <summary>
    /// 単一条件のチェック
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private static bool Compare(ActiveSwitcherCondition.ConditionParam param)
    {
        bool isEnable;
        // Reset first so the flag reflects only replacements made for this condition; when both
        // sides are replaced, the second replacement's result is what remains.
        _isInfoValueNull = false;
        string valueA = GetCompareValue(param.compareValueA);
        string valueB = GetCompareValue(param.compareValueB);

        int result = 0;
        // Order matters: the first comparer whose parse succeeds sets the result, and the string
        // comparer always succeeds, so it must stay last. For "10" and "9" the long comparer gives
        // 1. For "1.5" and "1.25" long fails and float gives 1. For "abc" and "abd" only the
        // ordinal comparer applies and gives a negative value.
        foreach (var compareValue in _compareValues)
        {
            if (compareValue(valueA, valueB, out result))
            {
                break;
            }
        }

        // Only the exact string "!=" means inequality, and any nonzero status counts, so an
        // ordinal result such as -3 also passes.
        if (param.compareOperator == "!=")
        {
            isEnable = result != 0;
        }
        else
        {
            isEnable = true;
            // The operator is matched by the characters it contains, so ">=" passes on 0 or
            // positive and "<=" passes on 0 or negative. For example, "5" against "5" with ">="
            // gives status 0 and passes. An operator with none of =, > or < is always false.
            if ((param.compareOperator.Contains("=")
                && result == 0)
                || (param.compareOperator.Contains(">")
                && result > 0)
                || (param.compareOperator.Contains("<")
                && result < 0))
            {
                // one of the conditions is met
            }
            else
            {
                // if all of condition was false, then return false
                isEnable = false;
            }
        }
        return isEnable;
    }

    private static string GetCompareValue(ActiveSwitcherCondition.CompareValueParam param)
    {
        // Replacement happens when either the flag is set or the value matches the placeholder
        // pattern.
        if (param.isReplace || Regex.IsMatch(param.value, ReplaceFormat))
        {
            return GetReplacedValue(param.value);
        }
        else
        {
            return param.value;
        }
    }

    /// <summary>
    /// 結合した条件（long）
    /// </summary>
    /// <param name="valueA"></param>
    /// <param name="valueB"></param>
    /// <param name="status"></param>
    /// <returns></returns>
    private static bool CompareValueByLong(string valueA, string valueB, out int status)
    {
        long resultA;
        long resultB;
        // Both strings must parse; if either fails, the next comparer in _compareValues is tried.
        if (
            long.TryParse(valueA, out resultA)
            && long.TryParse(valueB, out resultB)
        )
        {
            if (resultA > resultB)
            {
                status = COMPARE_VALUE_POSITIVE;
            }
            else if (resultA < resultB)
            {
                status = COMPARE_VALUE_NEGATIVE;
            }
            else
            {
                status = COMPARE_VALUE_EQUAL;
            }
            return true;
        }

        status = 0;
        return false;
    }

    /// <summary>
    /// 結合した条件（Float）
    /// </summary>
    /// <param name="valueA"></param>
    /// <param name="valueB"></param>
    /// <param name="status"></param>
    /// <returns></returns>
    private static bool CompareValueByFloat(string valueA, string valueB, out int status)
    {
        float resultA;
        float resultB;
        if (
            float.TryParse(valueA, out resultA)
            && float.TryParse(valueB, out resultB)
        )
        {
            if (resultA > resultB)
            {
                status = COMPARE_VALUE_POSITIVE;
            }
            else if (resultA < resultB)
            {
                status = COMPARE_VALUE_NEGATIVE;
            }
            else
            {
                status = COMPARE_VALUE_EQUAL;
            }
            return true;
        }

        status = 0;
        return false;
    }

    /// <summary>
    /// 結合した条件（String）
    /// </summary>
    /// <param name="valueA"></param>
    /// <param name="valueB"></param>
    /// <param name="status"></param>
    /// <returns></returns>
    private static bool CompareValueByString(string valueA, string valueB, out int status)
    {
        // Always reports success, so it is the final fallback; the status is the ordinal
        // difference, which Compare reads only by sign or against zero.
        status = String.CompareOrdinal(valueA, valueB);
        return true;
    }
}
