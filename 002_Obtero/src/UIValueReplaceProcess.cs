/*
 * Gives every UIValueReplacer under a GameObject, inactive ones included, a shared replace
 * function and can run it at once. The given SourceReplacer sits in the static field only during
 * this call. Later calls fall back to SourceReplacer.GetInstance().
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class UIValueReplaceProcess
{
	private static SourceReplacer _sourceReplacer;

	/// <summary>
	/// 子階層のUIValueReplacerを取得し、値の置換える関数を設定
	/// </summary>
	public static List<UIValueReplacer> FindAndSetReplaceFunctionInChildren(GameObject target, bool withCallFunction = false, SourceReplacer sourceReplacer = null)
	{
		_sourceReplacer = sourceReplacer;

		var list = target.GetComponentsInChildren<UIValueReplacer>(true);
		foreach (var item in list)
		{
			item.replaceValueFuction = GetReplacedValue;
		}

		if (withCallFunction)
		{
			foreach (var item in list)
			{
				item.ReplaceValue();
			}
		}

		_sourceReplacer = null;

		return new List<UIValueReplacer>(list);
	}

	/// <summary>
	/// Once filled by the fallback, the field keeps that instance until the next
	/// FindAndSetReplaceFunctionInChildren call.
	/// </summary>
	private static string GetReplacedValue(string baseValue)
	{
		if (_sourceReplacer == null)
		{
			_sourceReplacer = SourceReplacer.GetInstance();
		}
		return _sourceReplacer.Replace(baseValue);
	}
}
