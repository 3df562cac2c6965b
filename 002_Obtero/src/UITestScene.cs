/*
 * Hosts the top-level list and form test tabs, starting on the list scene with the first tab
 * checked. ChangeScene skips a scene that is already active or current. Otherwise it readies the
 * slide and adds the new scene, and once it is added, removes the previous scene and records the
 * new type.
 */
using UnityEngine;
using Beltelio;
using System;

public class UITestScene : SceneRoot {
	
	public TabItem firstTabItem;
	private Type currentSceneType;

	public override void Init(){
		base.Init ();

		this.currentSceneType = typeof (UITestListScene);
		this.firstTabItem.checkbox.value = true;
	}

	public override string GetHeader(){
		return "UITestScene";
	}

	/**
	 * タブ：リスト
	 */
	public void ToggleList(bool state){
		if (!state) { return; }
		this.ChangeScene <UITestListScene> (SlideObject.SlideDirection.Right);
	}
		
	/**
	 * タブ：フォーム
	 */
	public void ToggleForm(bool state){
		if (!state) { return; }
		this.ChangeScene <UITestFormScene> (SlideObject.SlideDirection.Left);
	}

	public void ChangeScene<T> (SlideObject.SlideDirection direction) where T : SceneRoot {
		var scene = SceneManager.Instance.GetActiveScene <T> ();
		if (scene != null || this.currentSceneType == typeof (T)) {
			return;
		}

		SlideObject.Ready (direction);
		SceneManager.Instance.AddScene<T> (() => {
			SceneManager.Instance.RemoveScene (this.currentSceneType);
			this.currentSceneType = typeof (T);
		});
	}
}
