/*
 * Test form scene that logs pull-down and switch changes. On submit it opens a No/Yes confirmation
 * dialog whose Yes button logs the submission.
 */
using UnityEngine;
using Beltelio;

public class UITestFormScene : SceneRoot {

	/**
	 * テスト：プルダウンの表示を変更したとき
	 */
	public void PullDownChanged(int index){
		Debug.Log (index.ToString () + " selected");
	}

	/**
	 * テスト：スイッチの表示を変更したとき
	 */
	public void SwitcherChanged (bool isOn){
		Debug.Log ("switch is " + (isOn ? "on" : "off"));
	}

	/**
	 * テスト：送信時
	 */
	public void SubmitForm(){
		// The No button has no callback and plays the cancel sound.
		DialogWindow.Open (
			"確認",
			"確認以此輸入內容登錄嗎？確認以此輸入內容登錄嗎？確認以此輸入內容登錄嗎？確認以此輸入內容登錄嗎？",
			new global::Button.ButtonParams (Button.CommonButtonSpriteName.No, null, SeId.Cancel),
			new global::Button.ButtonParams (Button.CommonButtonSpriteName.Yes, SubmitComplete, SeId.OK)
		);
	}

	private void SubmitComplete(){
		Debug.Log ("Submit!");
	}
}
