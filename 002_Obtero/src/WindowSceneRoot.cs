/*
 * Pops a window scene up and down behind shield overlays. StartScene hides the scene behind a
 * full-screen clear shield, and after WaitForFPS calls back, StartPopUp shows it, swaps the clear
 * shield for the window shield and plays the pop-up. Close plays the pop-down, then removes this
 * scene type from the SceneManager. Format hides both shields and then calls
 * HideWindowShieldComplete. _isDisplayingClearShield keeps the clear shield's show and hide calls
 * paired.
 */
using UnityEngine;
using Beltelio;

public class WindowSceneRoot : SceneRoot
{
	public PopObject popObject;
	/// <summary>
	/// クリアシールドを表示しているか
	/// </summary>
	private bool _isDisplayingClearShield = false;

	/// <summary>
	/// ウィンドウシールドを使用するか
	/// </summary>
	protected virtual bool isUseWindowShield{
		get{
			return true;
		}
	}

	/// <summary>
	/// Shows the scene.
	/// </summary>
	public override void StartScene()
	{
		base.StartScene();

		this.DisplayClearShield();
		this.HideScene();
		this.WaitForFPS(20, 5, 2, StartPopUp);
		if(popObject.changeActive){
			popObject.gameObject.SetActive(true);
		}
	}

	protected virtual void StartPopUp() {
		this.ShowScene();
		this.HideClearShield();
		// A subclass returning false from isUseWindowShield skips the window shield here and in
		// Format, where HideWindowShieldComplete then runs at once.
		if(isUseWindowShield){
			ShieldManager.Instance.DisplayWindowShield(null);
		}
		popObject.PopUp(OnPopupCompleted);
	}

	protected virtual void OnPopupCompleted() {

	}

	/// <summary>
	/// Format this instance.
	/// </summary>
	public override void Format()
	{
		base.Format();
		HideClearShield();
		if(isUseWindowShield){
			ShieldManager.Instance.HideWindowShield(HideWindowShieldComplete);
		}else{
			HideWindowShieldComplete();
		}

	}

	protected virtual void HideWindowShieldComplete(){

	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public virtual void Close()
	{
		// An inactive window is not popped down, so Close does nothing after deactivation.
		if(!gameObject.activeSelf){
			return;
		}
		popObject.PopDown(OnClose);
	}

	protected virtual void OnClose(){
		SceneManager.Instance.RemoveScene(GetType(), false);
	}

	/// <summary>
	/// 閉じることを試みる
	/// </summary>
	public virtual bool TryClose()
	{
		// Returns false here; subclasses decide whether a close attempt succeeds.
		return false;
	}

	/// <summary>
	/// シーン仮構築時のクリアシールドの表示
	/// </summary>
	private void DisplayClearShield()
	{
		if (!_isDisplayingClearShield)
		{
			_isDisplayingClearShield = true;
			ShieldManager.Instance.DisplayClearShield(null);
		}
	}

	/// <summary>
	/// 全画面クリアシールドを非表示する
	/// </summary>
	private void HideClearShield()
	{
		if (_isDisplayingClearShield)
		{
			_isDisplayingClearShield = false;
			ShieldManager.Instance.HideClearShield(null);
		}
	}
}
