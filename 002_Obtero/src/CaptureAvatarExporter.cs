/*
 * Hides the path button and every view on wake, then lets the user switch views through a
 * pull-down menu. OnTapMenu lists only the views whose CanShowMenu is true. When one is picked,
 * that view's BeforeChangeView decides whether ChangeView runs. ChangeView releases and hides the
 * current view before it shows and sets up the new one. A pull-down selection is only stored at
 * first, and it is acted on after the window closes and a clear shield has been held over two
 * end-of-frame waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CaptureAvatarExporter : SceneRoot
{
	[SerializeField]
	GameObject			_inputAssetProjectPathButton;
	[SerializeField]
	CaptureAvatarExporterViewBase[] _views;


	CaptureAvatarExporterViewBase _currentView;

	public List<CaptureAvatarExporterViewBase.CapturePlayerData> currentCapturePlayerDataList { get; set; }


	public override void Awake()
	{
		base.Awake();

		// Nothing is visible until a view is picked from the menu, and _currentView stays null
		// until then.
		_inputAssetProjectPathButton.SetActive(false);
		foreach (var view in _views)
		{
			view.gameObject.SetActive(false);
		}


		currentCapturePlayerDataList = new List<CaptureAvatarExporterViewBase.CapturePlayerData>();
	}


	/// <summary>
	/// エラー用ダイアログを開くメソッドです.
	/// </summary>
	/// <param name="message">Message.</param>
	void OpenErrorDialog(string message)
	{
		var systemMessage = Beltelio.Singleton<SystemMessageManager>.Instance;
		systemMessage.OpenDialog("錯誤", message, SystemMessageManager.DialogButtonType.Ok, null);
	}





	void OnTapSelectServer()
	{
	}



	void OnTapMenu()
	{

		var textList = new List<string>();
		// Both lists are filled together, so a pull-down index maps straight to its view; if only
		// the second of three views can show, index 0 picks it.
		var showViews = new List<CaptureAvatarExporterViewBase>();

		foreach (var view in _views)
		{
			if (view.CanShowMenu())
			{
				showViews.Add(view);
				textList.Add(view.GetMenuName());
			}
		}


		OpenPullDownListWindow(textList, (int index) =>
		{
			var view = showViews[index];

			// The view may refuse the change, in which case the current view stays as it is.
			view.BeforeChangeView((change) 
				=>
			{
				if (change)
				{
					ChangeView(view);
				}
			});


		});
	}

	void ChangeView(CaptureAvatarExporterViewBase view)
	{
		if (_currentView != null)
		{
			_currentView.Release();
			_currentView.gameObject.SetActive(false);
		}

		_currentView = view;
		if (_currentView != null)
		{
			_currentView.gameObject.SetActive(true);
			_currentView.SetUp();
		}
	}

	public void OpenPullDownListWindow(List<string> items, PullDownListWindow.OnSelected onSelected, PullDownListWindow.OnCloseWindow onClose = null)
	{
		// -1 means nothing was chosen, so a close without a selection runs onClose instead of
		// onSelected.
		int selectIndex = -1;
		PullDownListWindow.Open(items,
		(int index) =>
		{
			selectIndex = index;
		},
		() =>
		{
			StartCoroutine(CoWaitRemovePullDownListWindow(() =>
			{
				if (0 <= selectIndex)
				{
					onSelected(selectIndex);
				}
				else if (onClose != null)
				{
					onClose();
				}
			}));
		});
	}

	IEnumerator CoWaitRemovePullDownListWindow(System.Action complete)
	{
		var shieldManager = Beltelio.Singleton<ShieldManager>.Instance;
		shieldManager.DisplayClearShield(null);

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		shieldManager.HideClearShield(null);

		complete();
	}
}
