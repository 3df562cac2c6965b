/*
 * Lists the cure items for one bad condition so the user can pick one and use it. The parameter is
 * either a Param with callbacks or a string whose first comma field is the condition number;
 * InitWithParamInternal then fills the slots from master data and the user's stock. OnSelectItem
 * moves the selection frame and enables Use. OnTapUse passes the pick to the use callback and
 * closes, and OnClose calls the close callback and clears the selection.
 */
using System;
using System.Collections.Generic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class CutieCureItemSelectDialogWindow : WindowSceneRoot
{
	private static readonly string[] seperators = new string[] { "," };

	public delegate void OnClickButton();
	public delegate void OnUseItem(CutieItemEntity selectedItem);

	public class Param
	{
		public Param(CutieConditionType conditionType, OnClickButton closeButtonFunction = null, OnUseItem useButtonFunction = null)
		{
			this.conditionType = conditionType;
			this.closeButtonFunction = closeButtonFunction;
			this.useButtonFunction = useButtonFunction;
		}

		public CutieConditionType conditionType
		{
			get; private set;
		}

		public OnClickButton closeButtonFunction
		{
			get; private set;
		}

		public OnUseItem useButtonFunction
		{
			get; private set;
		}
	}

	[SerializeField]
	private UISprite _badConditionType = null;

	[SerializeField]
	private CutieItemListItem[] _cureItems = null;

	[SerializeField]
	private UILabel _uchidaSerif = null;

	[SerializeField]
	private UISpriteAnimation _shopButtonAnimation = null;

	[SerializeField]
	private Button _useButton = null;

	private Param _param;

	private CutieItemEntity _selectedItem;

	private CutieItemListItem _selectedListItem;

	/// <summary>
	/// Never changed in this class, so TryClose always closes the window and returns true.
	/// </summary>
	private bool _isPopUp = true;

	public override void Awake()
	{
		base.Awake();
		// The prefab file held the cure item slots and wired the close, use and shop taps.
		if (_cureItems.Length == 0)
		{
			_cureItems = new CutieItemListItem[3];
			for (int i = 0; i < 3; i++) { _cureItems[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("CutieItemListItem")).GetComponent<CutieItemListItem>(); _cureItems[i].gameObject.name = "_cureItem" + i; }
		}
		WireTaps("OnTapClose", "OnTapShop");
		UIButtonMessage use = _useButton.gameObject.AddComponent<UIButtonMessage>(); use.target = gameObject; use.functionName = "OnTapUse";
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		// A string parameter carries only the condition, so its Param has no close or use
		// callbacks. For "2" or "2,x" the condition is enum value 2. A parse failure is logged and
		// leaves _param unchanged, which skips setup when it was null.
		if (sceneParam is string)
		{
			try
			{
				string[] args = ((string)sceneParam).Split(seperators, 0);
				if (args != null && args.Length >= 1)
				{
					CutieConditionType conditionType = (CutieConditionType)int.Parse(args[0]);
					_param = new Param(conditionType);
				}
			}
			catch (Exception)
			{
				Debug.LogError("錯誤的參數:" + (string)sceneParam);
			}
		}
		else
		{
			// Any other object type gives null here, and setup is skipped.
			_param = sceneParam as Param;
		}
		if (_param != null)
		{
			InitWithParamInternal();
		}
	}

	private void InitWithParamInternal()
	{
		_selectedItem = null;
		_selectedListItem = null;

		// The sprite name is the prefix plus the lower-case enum name.
		_badConditionType.spriteName = "cutie_bad_condition_caption_" + _param.conditionType.ToString().ToLower();
		_badConditionType.MakePixelPerfect();

		int totalAmount = 0;
		// Keeps the master items that cure this condition and orders them by successOdds
		// ascending, so the least likely cure fills the first slot. For example, with matches at
		// odds 30 and 10 and three slots, slot 0 gets 10, slot 1 gets 30, and slot 2 is left
		// untouched.
		List<CutieCureItemData> cureItems = MasterDataManager.cutieCureItems.FindAll(delegate(CutieCureItemData m)
		{
			return m.targetConditionType == _param.conditionType;
		});
		cureItems.Sort(delegate(CutieCureItemData a, CutieCureItemData b)
		{
			return a.successOdds - b.successOdds;
		});
		int cureItemCount = 0;
		foreach (CutieItemListItem item in _cureItems)
		{
			if (cureItemCount < cureItems.Count)
			{
				CutieCureItemData master = cureItems[cureItemCount];
				UserCutieCureItemData entity = MyUserData.Instance.cutieCureItems.Find((UserCutieCureItemData m) => 
				{
					return m.cutieCureItemId == master.id;
				});
				// An item the user has never owned gets a zero-amount placeholder, so its slot
				// still shows but its button is disabled.
				if (entity == null)
				{
					entity = new UserCutieCureItemData();
					entity.cutieCureItemId = master.id;
					entity.havingAmount = 0;
				}
				totalAmount += entity.havingAmount;
				item.SetUp(new CutieItemListItemParam(entity, OnSelectItem));

				Button cureButton = item.GetComponent<Button>();
				if (cureButton != null)
				{
					cureButton.IsEnabled = entity.havingAmount > 0;
				}
				++cureItemCount;
			}
		}

		// Serif 1 appears when any matching item is owned and serif 2 otherwise; the shop button
		// animates only when none are owned.
		_uchidaSerif.text = totalAmount > 0 ?
			Localization.instance.Get("cutie_cure_dialog_uchida_serif_1") :
			Localization.instance.Get("cutie_cure_dialog_uchida_serif_2");
		_shopButtonAnimation.enabled = totalAmount <= 0;
		_useButton.IsEnabled = false;
	}

	/// <summary>
	/// Finds the slot holding the same entity reference; tapping the slot that is already selected
	/// does nothing. Use is enabled only when the item is owned and the current growth progress has
	/// the condition that the item cures.
	/// </summary>
	private void OnSelectItem(object obj)
	{
		_selectedItem = (CutieItemEntity)obj;
		CutieItemListItem item = null;
		foreach (CutieItemListItem i in _cureItems)
		{
			if (i.cutieItemEntity == _selectedItem)
			{
				item = i;
				break;
			}
		}
		if (item != null && _selectedListItem != item)
		{
			if (_selectedListItem != null)
			{
				_selectedListItem.HideLockedFrame();
			}
			_selectedListItem = item;
			_selectedListItem.ShowLockedFrame();

			UserCutieCureItemData cureItem = (UserCutieCureItemData)_selectedItem;
			if (cureItem != null)
			{
				UserCutieGrowthItemProgressData userCutieGrowthItemProgress = MyUserData.Instance.userCutieGrowthItemProgress;
				_useButton.IsEnabled = cureItem.havingAmount > 0 && userCutieGrowthItemProgress != null && userCutieGrowthItemProgress.cutieConditionType == cureItem.master.targetConditionType;
			}
		}
	}

	private void OnTapClose()
	{
		Close();
	}

	private void OnTapUse()
	{
		if (_param != null && _param.useButtonFunction != null)
		{
			_param.useButtonFunction(_selectedItem);
		}
		Close();
	}

	private void OnTapShop()
	{
		ShopOtherScene.OpenOther(ItemListSceneBase.ListType.CutieItem);
	}

	/// <summary>
	/// Runs the base close, then the callback, then clears the selection so no frame remains when
	/// the dialog reopens.
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();

		if (_param != null && _param.closeButtonFunction != null)
		{
			_param.closeButtonFunction();
		}
		
		if (_selectedListItem != null)
		{
			_selectedListItem.HideLockedFrame();
			_selectedListItem = null;
		}
		_selectedItem = null;
	}

	public override bool TryClose()
	{
		if (_isPopUp)
		{
			OnTapClose();
			return true;
		}

		return false;
	}
}
