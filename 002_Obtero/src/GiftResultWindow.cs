/*
 * A window scene that builds one ItemIcon per received gift under a grid and tells the opener once
 * that it has closed. InitWithParam replaces any icons from an earlier call. Close, TryClose and
 * the close button all end in the same close path.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// Shows the gifts just received, one icon each; closing it tells the opener.
/// </summary>
public class GiftResultWindow : WindowSceneRoot
{
	public class Param
	{
		public List<UserGiftHistoryLargeData> receiveGifts;
		public Action onClose;

		public Param(List<UserGiftHistoryLargeData> receiveGifts, Action onClose)
		{
			this.receiveGifts = receiveGifts;
			this.onClose = onClose;
		}
	}

	[SerializeField]
	private UIGrid _iconGrid;

	[SerializeField]
	private ItemIcon _iconPrefab;

	private readonly List<ItemIcon> _icons = new List<ItemIcon>();
	private Action _onClose;

	public int iconCount
	{
		get { return _icons.Count; }
	}

	public override void Awake()
	{
		// The scene file wired the close button's tap.
		UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_closeButton"; m.target = gameObject; m.functionName = "OnTapClose";
		base.Awake();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		var param = sceneParam as Param;
		// A missing or wrongly typed param leaves the previous icons and callback in place.
		if (param == null)
		{
			return;
		}
		_onClose = param.onClose;
		foreach (ItemIcon icon in _icons)
		{
			Destroy(icon.gameObject);
		}
		_icons.Clear();
		if (param.receiveGifts != null)
		{
			foreach (UserGiftHistoryLargeData gift in param.receiveGifts)
			{
				// Each icon is parented to the grid and activated explicitly, and Reposition then
				// lays the grid out.
				ItemIcon icon = (ItemIcon)Instantiate(_iconPrefab, _iconGrid.transform);
				icon.gameObject.SetActive(true);
				icon.SetData(gift);
				_icons.Add(icon);
			}
		}
		_iconGrid.Reposition();
	}

	private void OnTapClose()
	{
		Close();
	}

	public override bool TryClose()
	{
		OnTapClose();
		return true;
	}

	/// <summary>onClose runs once, after the window has closed.</summary>
	public override void Close()
	{
		base.Close();
		if (_onClose != null)
		{
			// The field is cleared before the call, so a Close made from inside onClose, or a
			// second Close, doesn't run the callback again.
			var onClose = _onClose;
			_onClose = null;
			onClose();
		}
	}
}
