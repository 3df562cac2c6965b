/*
 * Hosts the list test tabs and shows one child list scene at a time. Each tab handler calls
 * ChangeScene, which adds the new scene and, once it is added, removes the previous one and
 * records its type in currentSceneType. Remove also removes the four list scenes.
 */
using UnityEngine;
using Beltelio;
using System;

public class UITestListScene : SceneRoot {

	public TabItem firstTabItem;
	private Type currentSceneType;

	public override void Init(){
		base.Init ();

		this.currentSceneType = typeof (UITestTextListScene);
		this.firstTabItem.checkbox.value = true;
	}

	// シーンの削除
	public override void Remove(bool isChangeScene = false){
		base.Remove (isChangeScene);

		SceneManager.Instance.RemoveScene<UITestTextListScene> (isChangeScene);
		SceneManager.Instance.RemoveScene<UITestIconListScene> (isChangeScene);
		SceneManager.Instance.RemoveScene<UITestItemListScene> (isChangeScene);
		SceneManager.Instance.RemoveScene<UITestLargeListScene> (isChangeScene);
	}

	/**
	 * タブ：リストテキスト
	 */
	public void ToggleTextList(bool state){
		if (state) {
			this.ChangeScene<UITestTextListScene> (SlideObject.SlideDirection.Right);
		}
	}

	/**
	 * タブ：アイコンリスト
	 */
	public void ToggleIconList(bool state){
		if (!state) { return; }
		this.ChangeScene<UITestIconListScene> (
			this.currentSceneType == typeof(UITestTextListScene)
				? SlideObject.SlideDirection.Right
				: SlideObject.SlideDirection.Left
		);
	}

	/**
	 * タブ：大きいリスト
	 */
	public void ToggleLargeList(bool state){
		if (state) {
			this.ChangeScene<UITestLargeListScene> (SlideObject.SlideDirection.Left);
		}
	}

	public void ChangeScene<T> (SlideObject.SlideDirection direction) where T : SceneRoot {
		var scene = SceneManager.Instance.GetActiveScene<T> ();
		// A tab whose scene is already active or current does nothing; currentSceneType changes
		// only in the add callback.
		if (scene != null || this.currentSceneType == typeof(T)) {
			return;
		}

		SlideObject.Ready (direction);
		SceneManager.Instance.AddScene<T> (() => {
			SceneManager.Instance.RemoveScene (this.currentSceneType);
			// リスト上で編集して戻ってきた場合に、
			// ListScene＞ItemListScene(この時編集)＞FontのListScene(ItemListリセット)＞(編集せずに)ＬａｒｇｅＬｉｓｔ　と繰り返した時に数値が増えていくのでここで削除しておく
			SceneManager.Instance.RemoveScene<UITestItemListScene> ();
			SceneManager.Instance.RemoveScene<UITestFontScene> ();
			this.currentSceneType = typeof(T);
		});
	}
}
