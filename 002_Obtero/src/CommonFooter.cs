using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

// 共通フッター
public class CommonFooter : Beltelio.Scene.BaseScript
{
	private const float POS_Y_OFFSET_LOW = -145.0f;
	private const float POS_Y_OFFSET_MEDIUM = -105.0f;

	private const int MAX_BUTTON = 3;

	private const float PADDING_LARGE_BUTTON = 10;
	private const float PADDING_SMALL_BUTTON = 2.5f;

	[SerializeField]
	private GameObject _offsetObj;

	[SerializeField]
	private GameObject _backgroundObj;

	[SerializeField]
	private GameObject _buttonsObj;

	[SerializeField]
	private GameObject _backgroundLine;

	[SerializeField]
	private GameObject _useScrollGroupObj;

	[SerializeField]
	private UITable _table;

	[SerializeField]
	private List<ColorEnableButton> _largeButtons;

	[SerializeField]
	private SortMenuButton _largeSortMenuButton;

	[SerializeField]
	private List<ColorEnableButton> _smallButtons;

	[SerializeField]
	private SortMenuButton _smallSortMenuButton;

	[SerializeField]
	private Button _labelButton;

	// ソートパラメータ（ソート表示なしの場合はnull）
	private SortParam _sortParam;
	private SortUtil.SortInfo _currentSort;

	public override void Awake()
	{
		base.Awake();
		// The scene file filled the button lists (a large and a small button for each place in the
		// table) and kept the buttons hidden until a scene sets the footer up.
		for (int i = _largeButtons.Count; i < MAX_BUTTON; i++)
		{
			_largeButtons.Add(NGUITools.AddChild(_table.gameObject, Resources.Load<GameObject>("ColorEnableButton")).GetComponent<ColorEnableButton>());
			_smallButtons.Add(NGUITools.AddChild(_table.gameObject, Resources.Load<GameObject>("ColorEnableButton")).GetComponent<ColorEnableButton>());
		}
		FormatButtons();
	}

	public void FormatButtons()
	{
		foreach (ColorEnableButton button in _largeButtons)
		{
			button.gameObject.SetActive(false);
			button.ClearLabelSprite();
		}

		foreach (ColorEnableButton button in _smallButtons)
		{
			button.gameObject.SetActive(false);
			button.ClearLabelSprite();
		}

		_largeSortMenuButton.gameObject.SetActive(false);
		_smallSortMenuButton.gameObject.SetActive(false);

		_labelButton.gameObject.SetActive(false);
	}

	public void Setup(CommonScene.FooterType footerType, bool useScroll = false, bool useLine = true, params object[] args)
	{
		_backgroundLine.SetActive(useLine);

		FormatButtons();

		SetupOffset(footerType);

		_useScrollGroupObj.SetActive(useScroll);

		// ボタンセットアップ
		bool isLargeButton = args.Length < MAX_BUTTON;
		for (int i = 0; i < args.Length && i < MAX_BUTTON; i++)
		{
			var arg = args[i];
			if (arg is SortParam)
			{
				_sortParam = (SortParam)arg;
				_currentSort = _sortParam.defaultSort;

				var param = new SortMenuButton.Param(_currentSort, OnTapSort);
				SetupSortButton(param, i, isLargeButton);
			}
			else if (arg is Button.ButtonParamsForLabelText)
			{
				var param = (Button.ButtonParamsForLabelText)arg;
				SetupLabelButton(param, i, isLargeButton);
			}
			else if (arg is Button.ButtonParams)
			{
				var param = (Button.ButtonParams)arg;
				SetupButton(param, i, isLargeButton);
			}
		}

		_table.padding = Vector2.right * (isLargeButton ? PADDING_LARGE_BUTTON : PADDING_SMALL_BUTTON);
		_table.Reposition();
	}

	private void SetupSortButton(SortMenuButton.Param param, int index, bool isLarge)
	{
		var sortButton = isLarge ? _largeSortMenuButton : _smallSortMenuButton;

		if (!sortButton.gameObject.activeSelf)
		{
			sortButton.Setup(param);

			SetTable(sortButton.gameObject, index);
		}
	}

	private void SetupButton(Button.ButtonParams param, int index, bool isLarge)
	{
		var buttons = isLarge ? _largeButtons : _smallButtons;

		var button = buttons.Find(m => !m.gameObject.activeSelf);

		if (button != null)
		{
			button.SetUp(param);

			if (!param.colorEnable.HasValue)
			{
				button.IsColorEnable = true;
			}

			SetTable(button.gameObject, index);
		}
	}

	private void SetupLabelButton(Button.ButtonParamsForLabelText param, int index, bool isLarge)
	{
		var button = _labelButton;

		if (button != null)
		{
			button.SetUp(param);

			if (!param.colorEnable.HasValue)
			{
				button.IsColorEnable = true;
			}

			SetTable(button.gameObject, index);
		}
	}

	private void SetTable(GameObject buttonObject, int index)
	{
		buttonObject.name = GetButtonNameByIndex(index);

		buttonObject.SetActive(true);
	}

	private string GetButtonNameByIndex(int index)
	{
		return string.Format("{0}.Button", index);
	}

	private void SetupOffset(CommonScene.FooterType footerType)
	{
		Debug.Log("SetupOffSet:" +footerType);
		bool isActive = true;
		switch (footerType)
		{
			case CommonScene.FooterType.Empty:
				isActive = false;
				break;
			case CommonScene.FooterType.High:
				_backgroundObj.SetActive(true);
				_buttonsObj.SetActive(true);
				_offsetObj.transform.localPosition = Vector3.zero;
				break;
			case CommonScene.FooterType.Medium:
				_backgroundObj.SetActive(true);
				_buttonsObj.SetActive(true);
				_offsetObj.transform.localPosition = Vector3.up * POS_Y_OFFSET_MEDIUM;
				break;
			case CommonScene.FooterType.Low:
				_backgroundObj.SetActive(true);
				_buttonsObj.SetActive(true);
				_offsetObj.transform.localPosition = Vector3.up * POS_Y_OFFSET_LOW;
				break;
			case CommonScene.FooterType.HighWithoutBackground:
				_backgroundObj.SetActive(false);
				_buttonsObj.SetActive(true);
				_offsetObj.transform.localPosition = Vector3.zero;
				break;
			case CommonScene.FooterType.MediumWithoutBackground:
				_backgroundObj.SetActive(false);
				_buttonsObj.SetActive(true);
				_offsetObj.transform.localPosition = Vector3.up * POS_Y_OFFSET_MEDIUM;
				break;
			case CommonScene.FooterType.LowWithoutBackground:
				_backgroundObj.SetActive(false);
				_buttonsObj.SetActive(true);
				_offsetObj.transform.localPosition = Vector3.up * POS_Y_OFFSET_LOW;
				break;
			default:
				isActive = _offsetObj.activeSelf;
				break;
		}

		_offsetObj.SetActive(isActive);
	}

	private void OnTapSort(SortUtil.SortInfo sortInfo)
	{
		PopupSortWindow();
	}

	private void OnSelectSort(SortUtil.SortInfo sortInfo)
	{
		_currentSort.Set(sortInfo);

		if (_sortParam != null && _sortParam.onSelectSort != null)
		{
			_sortParam.onSelectSort(_currentSort);
		}

		UpdateSortButton();
	}

	private void PopupSortWindow()
	{
		Beltelio.Singleton<SceneManager>.Instance.AddScene<SortMenuWindow>(null, 
		                                                                      new SortMenuWindow.Param(_sortParam.types, OnSelectSort, SpriteNameUtil.ColorType.Default));
	}

	protected void UpdateSortButton()
	{
		_largeSortMenuButton.SetSprite(_currentSort, false);
		_smallSortMenuButton.SetSprite(_currentSort, false);
	}

	public void UpdateOnlyButtonLabel(int index, string spriteName)
	{
		var button = GetCurrentActiveButton(index); 

		if (button != null)
		{
			button.UpdateLabelSprite(spriteName);
		}
	}

	public void UpdateButtonEnabled(int index, bool enabled)
	{
		var button = GetCurrentActiveButton(index); 

		if (button != null)
		{
			button.IsEnabled = enabled;
		}
	}

	public void UpdateButtonColorEnabled(int index, bool enabled)
	{
		var button = GetCurrentActiveButton(index); 

		if (button != null)
		{
			button.IsColorEnable = enabled;
		}else{
			Debug.Log("ButtonIsNULL");
		}
	}

	private ColorEnableButton GetCurrentActiveButton(int index)
	{
		string buttonName = GetButtonNameByIndex(index);

		foreach (var button in _largeButtons)
		{
			if (button.gameObject.activeSelf)
			{
				if (button.name == buttonName)
				{
					return button;
				}
			}
		}

		foreach (var button in _smallButtons)
		{
			if (button.gameObject.activeSelf)
			{
				if (button.name == buttonName)
				{
					return button;
				}
			}
		}

		return null;
	}

	public class SortParam
	{
		public Obtero.Const.SortType[] types;
		public Action<SortUtil.SortInfo> onSelectSort;
		public SortUtil.SortInfo defaultSort;

		public SortParam(Obtero.Const.SortType[] types, Action<SortUtil.SortInfo> onSelectSort
		                 , SortUtil.SortInfo defaultSort)
		{
			this.types = types;
			this.onSelectSort = onSelectSort;
			this.defaultSort = defaultSort.Clone();
		}
	}
}
