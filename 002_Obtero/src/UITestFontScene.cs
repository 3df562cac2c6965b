/*
 * Test scene whose back action slides to the text list scene from the right.
 */
using UnityEngine;
using Beltelio;

public class UITestFontScene : SceneRoot {
	
	/**
	 * 前のシーンへ戻る
	 */
	public void GoToPrev(){
		this.SlideToScene <UITestTextListScene> (SlideObject.SlideDirection.Right);
	}
}
