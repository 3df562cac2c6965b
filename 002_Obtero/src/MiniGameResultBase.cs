/*
 * Base for the result panels that MiniGameResultController drives: Setup prepares the panel, Show
 * starts the overridable CoShow coroutine, and Skip and ShowComplete end it early. The base
 * methods do nothing beyond a one-frame wait.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// リザルトの各Panelやシーンのベースクラス
/// MiniGameResultController専用
/// </summary>
public class MiniGameResultBase : Beltelio.Scene.BaseScript
{
	protected MiniGameResultController.OnCompleteDelegate _onComplete;

	[HideInInspector]
	public Vector3 centerPosition;

	public virtual void Setup()
	{
	}

	/// <summary>
	/// 逐次リザルトを表示する
	/// </summary>
	public virtual Coroutine Show(MiniGameResultController.OnCompleteDelegate onComplete)
	{
		return StartCoroutine(CoShow(onComplete));
	}
	
	protected virtual IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete)
	{
		yield return null;
	}
	
	public virtual void Skip()
	{
	}

	/// <summary>
	/// 表示を完了させる
	/// </summary>
	public virtual void ShowComplete()
	{
	}
}
