/*
 * Shows a two-button choice of event cards for a team battle and reports the player's pick through
 * callbacks. Open packs the event ID and callbacks into a Param and hands it to
 * SceneManager.AddScene, and InitWithParam casts its argument back to that Param. Awake builds the
 * two buttons, which InitWithParam then fills from master and user item data. Taps go through
 * Confirm, the shop handler or the cancel handler, and TryClose treats closing as cancel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// チームバトル用カード補充確認ウィンドウ
/// </summary>
public class TeamShowdownCardWindow : WindowSceneRoot
{
	//--------------------------------------------------------------------------------
	// member variables

	/// <summary> ボタン2つ </summary>
	[SerializeField] private TeamShowdownCardButton[] _buttons;

	/// <summary> パラメータ </summary>
	private Param _param;

	//--------------------------------------------------------------------------------

	/// <summary> 開く </summary>
	/// <param name="eventId"> イベントのID </param>
	/// <param name="onUseCardButtonClick"> 使用ボタン押下時の処理 </param>
	/// <param name="onNoneCardButtonClick"> 通常ボタン押下時の処理 </param>
	/// <param name="onShop"> ショップボタン押下時の処理 </param>
	/// <param name="onCancel"> 閉じるボタン押下時の処理 </param>
	public static void Open(int eventId,
							CardConfirmWindow.UseCardDelegate onUseCardButtonClick,
							CardConfirmWindow.NoneItemDelegate onNoneCardButtonClick,
							CardConfirmWindow.CompleteDelegate onShop,
							CardConfirmWindow.CompleteDelegate onCancel)
	{
		Param param = new Param();
		param.eventId = eventId;
		param.onUseCardButtonClick = onUseCardButtonClick;
		param.onNoneCardButtonClick = onNoneCardButtonClick;
		param.onShop = onShop;
		param.onCancel = onCancel;
		Beltelio.Singleton<SceneManager>.Instance.AddScene<TeamShowdownCardWindow>(null, param, false);
	}

	public override void Awake()
	{
		base.Awake();
		// as the prefab filled: its two card buttons; and wired: each of them, and the shop and no-card (cancel) buttons
		_buttons = new TeamShowdownCardButton[2];
		// The serialized array is replaced here: both buttons are created at runtime from the
		// TeamShowdownCardButton resource and named _button1 and _button2.
		for (int i = 0; i < _buttons.Length; i++) { _buttons[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("TeamShowdownCardButton")).GetComponent<TeamShowdownCardButton>(); _buttons[i].name = "_button" + (i + 1); }
		// The handler names are listed in the same order as the button objects, so button 0 goes
		// with OnButton1Click and button 1 with OnButton2Click.
		WireTaps(new GameObject[] { _buttons[0].gameObject, _buttons[1].gameObject }, new string[] { "OnButton1Click", "OnButton2Click" });
		WireTaps("OnShopButtonClick", "OnCancelButtonClick");
	}

	public override void InitWithParam(object sceneParam)
	{
		_param = (Param)sceneParam;

		// Card kinds fill buttons in this order from index 0, and a kind with no event item is
		// skipped, so if the event has no EventCheer item the ExpUpCard item lands on button 0.
		List<EventItemLargeData.Type> types = new List<EventItemLargeData.Type>();
		types.Add(EventItemLargeData.Type.EventCheer);
		types.Add(EventItemLargeData.Type.ExpUpCard);

		int index = 0;
		foreach (EventItemLargeData.Type type in types)
		{
			if (index >= _buttons.Length)
			{
				break;
			}

			EventItemLargeData eventItemLargeData = MasterDataManager.GetEventItem(_param.eventId, type);
			if (eventItemLargeData == null)
			{
				continue;
			}

			// Confirm later reads this user item, the master itemData and the amount back from the
			// button.
			UserItemLargeData userItemLargeData = MyUserData.Instance.GetUserItemByItemId(eventItemLargeData.itemId);

			ItemData itemData = MasterDataManager.GetItem(eventItemLargeData.itemId);

			_buttons[index].gameObject.SetActive(true);
			_buttons[index].Setup(userItemLargeData, itemData);
			index++;
		}

		// Buttons the loop did not fill are hidden; with no event items at all, both are hidden.
		for (int i = index; i < _buttons.Length; i++)
		{
			_buttons[i].gameObject.SetActive(false);
		}

		// The base call runs only after the buttons are already set up or hidden.
		base.InitWithParam(sceneParam);
	}

	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);
	}

	/// <summary> ボタン1押下時 </summary>
	private void OnButton1Click()
	{
		Confirm(_buttons[0]);
	}

	/// <summary> ボタン2押下時 </summary>
	private void OnButton2Click()
	{
		Confirm(_buttons[1]);
	}

	/// <summary> 確定ボタン押下時 </summary>
	/// <param name="button"> 押下されたボタン </param>
	private void Confirm(TeamShowdownCardButton button)
	{
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Button, 0);

		// The window is closed before either callback runs.
		button.Select();
		Close();

		// A positive amount sends the user's item to the use callback; zero or less sends the
		// master itemData to the no-card callback; a null callback is skipped.
		if (button.amount > 0)
		{
			if (_param.onUseCardButtonClick != null)
			{
				_param.onUseCardButtonClick.Invoke(button.userItemLargeData);
			}
		}
		else
		{
			if (_param.onNoneCardButtonClick != null)
			{
				_param.onNoneCardButtonClick.Invoke(button.itemData);
			}
		}
	}

	/// <summary> ショップボタン押下時 </summary>
	private void OnShopButtonClick()
	{
		// Unlike the card and cancel paths, the shop path leaves the window open.
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Button, 0);
		if (_param.onShop != null)
		{
			_param.onShop.Invoke();
		}
	}

	/// <summary> カードいらないボタン押下時 </summary>
	private void OnCancelButtonClick()
	{
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Cancel, 0);
		// Here the callback runs before Close, the reverse of the order in Confirm.
		if (_param.onCancel != null)
		{
			_param.onCancel.Invoke();
		}
		Close();
	}

	//--------------------------------------------------------------------------------

	public override void Format()
	{
		base.Format();
		// Clearing the Param releases the caller's callbacks held by this window.
		_param = null;
	}

	/// <summary> 閉じる操作はカードいらないボタン押下と同じ扱い </summary>
	public override bool TryClose()
	{
		// Always returns true, after the cancel handler has run its callback and called Close.
		OnCancelButtonClick();
		return true;
	}

	//--------------------------------------------------------------------------------

	/// <summary> パラメータ </summary>
	public class Param
	{
		// イベントのID
		public int eventId;
		// 使用ボタン押下時の処理
		public CardConfirmWindow.UseCardDelegate onUseCardButtonClick;
		// 通常ボタン押下時の処理
		public CardConfirmWindow.NoneItemDelegate onNoneCardButtonClick;
		// カード使用時の処理
		public CardConfirmWindow.CompleteDelegate onUseCard;
		// ショップボタン押下時の処理
		public CardConfirmWindow.CompleteDelegate onShop;
		// 閉じるボタン押下時の処理
		public CardConfirmWindow.CompleteDelegate onCancel;
	}
}
