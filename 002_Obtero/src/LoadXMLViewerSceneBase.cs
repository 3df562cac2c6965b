/*
 * Fetches a text body through the derived class's FetchXmlBody step, waits one frame, then hands
 * it to an XMLTextPanel, with the steps run in order on a Task<string> chain inside InitAsync.
 * Base InitAsync runs only after the chain finishes. If it fails, loading is cancelled and the
 * optional _onError callback runs. Format clears the panel's body before the base reset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Beltelio;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;

/// <summary>
/// XMLを表示する共通処理を管理するScene
/// </summary>
public abstract class LoadXMLViewerSceneBase : SceneRoot
{
	protected delegate void OnErrorDelegate();	// 例外遷移の設定

	[SerializeField]
	private XMLTextPanel _xmlTextPanel;
	protected OnErrorDelegate _onError;

	// XML取得処理　派生先で実装
	protected abstract Task<string>.OnStartTaskDelegate FetchXmlBody();


	public override void InitAsync (Action onComplete)
	{
		// A scene whose InitWithParam found no episode has cancelled its load: there is no body to fetch.
		if (Singleton<SceneManager>.Instance.isCanceledLoading)
		{
			base.InitAsync(onComplete);
			return;
		}
		Task<string> task = new Task<string>();

		task.Add(FetchXmlBody());
		task.Add((callbacks, lastResult) =>
		{
			//xmlにより表示する画面の新規作成を遅延させる
			StartCoroutine(CoWaitFrame(() =>
			{
				callbacks.onFinishWithLastResult(Metadata.CreateSuccess(), lastResult);
			}));
		});
		// The panel's callback decides the outcome of this last step, and so of the whole task.
		task.Add((callbacks, lastResult) =>
		{
			_xmlTextPanel.CreateXmlPanel(lastResult, OpenLink
				, (success) =>
				{
					if(success)
					{
						//データを生成してから最後にコールする
						callbacks.onFinish(Metadata.CreateSuccess());
					}
					else
					{
						callbacks.onFinish(Metadata.CreateError());
					}
				});
		});

		// base.InitAsync is called first in both outcomes; the cancel and _onError follow only
		// when the last step's metadata is not a success.
		task.OnFinish(() =>
		{
			base.InitAsync(onComplete);

			// DL失敗.異常表示.
			if (!task.LastMetadata.isSuccess) {
				Singleton<SceneManager>.Instance.CancelLoading(() => {
					if (_onError != null) {
						_onError();
					}
				});
			}
		});
		task.Start();
	}
	
	public override void Format()
	{
		_xmlTextPanel.body.Clear();

		base.Format();
	}

	/// <summary>
	/// Yields a single frame, then runs onComplete if it is not null.
	/// </summary>
	private IEnumerator CoWaitFrame(Action onComplete)
	{
		yield return null;
		
		if (onComplete != null)
		{
			onComplete();
		}
	}
	
	// 基本的には戻るボタンを押した時にSceneを切り替える処理を書けばいい
	protected virtual void Back(){
		Singleton<SceneManager>.Instance.BackScene();
	}
}
