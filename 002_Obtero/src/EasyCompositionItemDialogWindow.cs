/*
 * Shows a confirmation popup for composing a base game item with an extension, which is either a
 * bare extension record or another game item that supplies one. InitWithParam keeps the Param and
 * its two callbacks, and StartScene fills the icons, the ability preview, the equip labels and the
 * coin figures from them. The close and decide taps record which callback to run and then close
 * the window, and OnClose runs that callback once. The item, extension and skill detail views
 * close this window and open their own scene, and that scene's close handler re-adds this window
 * with the same Param, so StartScene rebuilds everything from that object.
 */
using System;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class EasyCompositionItemDialogWindow : WindowSceneRoot
{
	[SerializeField]
	private ItemIcon _resultItemIcon;

	[SerializeField]
	private ItemIcon _convertIcon;

	[SerializeField]
	private UISprite _extensionIcon;

	[SerializeField]
	private TrainingRoomExtensionAbility _ability;

	[SerializeField]
	private NumberImage _totalCoinNum;

	[SerializeField]
	private NumberImage _coinNum;

	[SerializeField]
	private UISprite _equipedSprite;

	[SerializeField]
	private UISprite _equipedExSprite;

	private EasyCompositionItemDialogWindow.Param _param;

	private Action _onCloseAction;

	private Action _onTapClose;

	private Action _onTapDecide;

	private bool _isPopUp = true;

	public override void Awake()
	{
		base.Awake();
		// The scene file wired the close and decide buttons and the base and extension items' icons (each named after its handler).
		WireTaps("OnTapCloseButton", "OnTapDecideButton", "OnClickBaseItem", "OnClickExGameItem");
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		// A null or non-Param sceneParam leaves _param null, so the next line throws
		// NullReferenceException.
		this._param = (sceneParam as EasyCompositionItemDialogWindow.Param);
		this._onTapClose = this._param.onTapClose;
		this._onTapDecide = this._param.onTapDecide;
	}

	public override void StartScene()
	{
		base.StartScene();
		// The convert icon tint starts white and turns gray only for an extension game item whose
		// experience is below its maximum.
		Color a = Color.white;
		UserGameItemLargeData gameItem = this._param.gameItem;
		// extensionData is checked first, so it wins when both extension sources are set; with
		// neither set, the ability, result and convert icons are left as they were.
		if (this._param.extensionData != null)
		{
			this._ability.SetUpSubmitAbility(gameItem, this._param.extensionData);
			this._resultItemIcon.SetGameItemData(gameItem);
			this._convertIcon.SetExtensionData(this._param.extensionData);
			this._extensionIcon.gameObject.SetActive(false);
		}
		else if (this._param.extensionGameItem != null)
		{
			UserExtensionLargeData userExtensionLargeData = this._param.extensionGameItem.GetExtensionData();
			this._ability.SetUpSubmitAbility(gameItem, userExtensionLargeData);
			this._resultItemIcon.SetGameItemData(gameItem);
			this._convertIcon.SetGameItemData(this._param.extensionGameItem);
			// For example, experiencePoint 40 against maxExperiencePoint 100 grays the icon, while
			// 100 of 100 keeps it white.
			if (this._param.extensionGameItem.experiencePoint < this._param.extensionGameItem.gameItem.maxExperiencePoint)
			{
				a = Color.gray;
			}
			else
			{
				a = Color.white;
			}
			ElementalAttribute elementalAttribute = gameItem.gameItem.elementalAttribute;
			// The sprite name is the base item's elemental attribute enum name, lower-cased,
			// appended to the prefix.
			this._extensionIcon.spriteName = "extention_icon_" + elementalAttribute.ToString().ToLower();
			this._extensionIcon.gameObject.SetActive(true);
		}
		this._ability.openSkillDetailDialog = new TrainingRoomExtensionAbility.OpenSkillDetailDialog(this.OpenSkillDetailDialog);
		this._convertIcon.iconColor = a;
		this._convertIcon.backgroundColor = a;
		this._convertIcon.extensionsColor = a;
		this._convertIcon.gradeStarsColor = a;
		// The label is chosen in this order: main or sub equip, then equipment-set registration,
		// otherwise hidden.
		bool showEquipLabel = true;
		if (gameItem.isEquipped)
		{
			if (gameItem.IsMainEquiped())
			{
				this._equipedSprite.spriteName = "label_equiped_main";
			}
			else
			{
				this._equipedSprite.spriteName = "label_equiped_sub";
			}
			this._equipedSprite.MakePixelPerfect();
		}
		else if (gameItem.isRegisteredEquipmentSet)
		{
			this._equipedSprite.spriteName = "label_equiped_set";
			this._equipedSprite.MakePixelPerfect();
		}
		else
		{
			showEquipLabel = false;
		}
		this._equipedSprite.gameObject.SetActive(showEquipLabel);
		bool showExtensionEquipLabel = true;
		// The extension label applies only to an extension game item; a bare extension record
		// always hides it.
		if (this._param.extensionGameItem != null && this._param.extensionGameItem.isEquipped)
		{
			if (this._param.extensionGameItem != null && this._param.extensionGameItem.IsMainEquiped())
			{
				this._equipedExSprite.spriteName = "label_equiped_main";
			}
			else
			{
				this._equipedExSprite.spriteName = "label_equiped_sub";
			}
			this._equipedExSprite.MakePixelPerfect();
		}
		else if (this._param.extensionGameItem != null && this._param.extensionGameItem.isRegisteredEquipmentSet)
		{
			this._equipedExSprite.spriteName = "label_equiped_set";
			this._equipedExSprite.MakePixelPerfect();
		}
		else
		{
			showExtensionEquipLabel = false;
		}
		this._equipedExSprite.gameObject.SetActive(showExtensionEquipLabel);
		// Both values are widened to long for NumberImage: the user's current coin total and the
		// cost from the data set.
		this._totalCoinNum.SetNumber((long)MyUserData.Instance.coin);
		this._coinNum.SetNumber((long)this._param.GetConvertCoin());
	}

	private void OnTapCloseButton()
	{
		// Only the chosen callback is recorded here; it runs after the window's own close in
		// OnClose.
		this._onCloseAction = this._onTapClose;
		this.Close();
	}

	private void OnTapDecideButton()
	{
		this._onCloseAction = this._onTapDecide;
		this.Close();
	}

	public void OnClickExtension()
	{
		// The extension source follows the same precedence as StartScene: extensionData first,
		// otherwise the data taken from the extension game item.
		ExtensionDialogWindow.WindowParam windowParam = new ExtensionDialogWindow.WindowParam(SpriteNameUtil.ColorType.Default, false, false, null)
		{
			userExtension = ((this._param.extensionData != null) ? this._param.extensionData : this._param.extensionGameItem.GetExtensionData()),
			positionType = MyUserData.Instance.mainPlayer.fieldingPositionType
		};
		// Closing the extension dialog re-adds this window with the same Param, so StartScene
		// rebuilds it from current values.
		windowParam.closeButtonParams.onClicked = delegate()
		{
			SceneManager.Instance.AddScene<EasyCompositionItemDialogWindow>(null, this._param, false);
		};
		// Calling the base OnClose directly skips this class's override, so no stored tap callback
		// runs when switching to the detail view.
		base.OnClose();
		SceneManager.Instance.AddScene<ExtensionDialogWindow>(null, windowParam, false);
	}

	public void OnClickBaseItem()
	{
		this.ShowGameItemDetail(this._param.gameItem);
	}

	public void OnClickExGameItem()
	{
		if (this._param.extensionGameItem != null)
		{
			this.ShowGameItemDetail(this._param.extensionGameItem);
		}
		else
		{
			this.OnClickExtension();
		}
	}

	private void ShowGameItemDetail(UserGameItemLargeData gameItem)
	{
		PlayerLargeData mainPlayer = MyUserData.Instance.mainPlayer;
		EquipItemDialogWindow.GameItemWindowParams gameItemWindowParams = new EquipItemDialogWindow.GameItemWindowParams(mainPlayer.fieldingPositionType, mainPlayer.GetLeagueSyncAbility<PlayerLargeData>(), gameItem, mainPlayer, null, null, false, false)
		{
			actionButtonParams = null
		};
		// As with the extension view, closing the item detail brings this dialog back with the
		// same Param.
		gameItemWindowParams.closeButtonParams.onClicked = delegate()
		{
			SceneManager.Instance.AddScene<EasyCompositionItemDialogWindow>(null, this._param, false);
		};
		base.OnClose();
		SceneManager.Instance.AddScene<EquipItemDialogWindow>(null, gameItemWindowParams, false);
	}

	private void OpenSkillDetailDialog(SkillData skillData)
	{
		// A null skill is ignored and the dialog stays open.
		if (skillData == null)
		{
			return;
		}
		base.OnClose();
		SceneManager.Instance.AddScene<SkillDetailDialogWindow>(null, new SkillDetailDialogWindow.Param(MyUserData.Instance.mainPlayer.fieldingPositionType, MyUserData.Instance.mainPlayer.GetLeagueSyncAbility<PlayerLargeData>(), skillData.id, true, MyUserData.Instance.mainPlayer.stamina, delegate
		{
			SceneManager.Instance.AddScene<EasyCompositionItemDialogWindow>(null, this._param, false);
		}, false, null, 0, null, null, WeatherAttribute.None, true), false);
	}

	protected override void OnClose()
	{
		base.OnClose();
		// The callback is cleared after one run so that a later close does not repeat it.
		if (this._onCloseAction != null)
		{
			this._onCloseAction();
			this._onCloseAction = null;
		}
	}

	public override bool TryClose()
	{
		// _isPopUp is only ever its initial true, so a back request always takes the close-tap
		// path and runs onTapClose, never onTapDecide.
		if (this._isPopUp)
		{
			this.OnTapCloseButton();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Wraps one TrainingRoomGameItemDataSet; the property setters write through to that shared
	/// object.
	/// </summary>
	public class Param
	{
		private TrainingRoomGameItemDataSet _trainingRoomGameItem = new TrainingRoomGameItemDataSet();

		public Param(TrainingRoomGameItemDataSet dataSet, Action onTapClose, Action onTapDecide)
		{
			// This replaces the instance from the field initializer, so a null dataSet makes every
			// accessor throw.
			this._trainingRoomGameItem = dataSet;
			this.onTapDecide = onTapDecide;
			this.onTapClose = onTapClose;
		}

		/// <summary>
		/// This is the composition cost reported by the data set, shown as the coin amount to
		/// spend.
		/// </summary>
		public int GetConvertCoin()
		{
			return this._trainingRoomGameItem.GetComposeCoin();
		}

		public UserGameItemLargeData gameItem
		{
			get
			{
				return this._trainingRoomGameItem.gameItem;
			}
			set
			{
				this._trainingRoomGameItem.gameItem = value;
			}
		}

		public UserExtensionLargeData extensionData
		{
			get
			{
				return this._trainingRoomGameItem.extensionData;
			}
			set
			{
				this._trainingRoomGameItem.extensionData = value;
			}
		}

		public UserGameItemLargeData extensionGameItem
		{
			get
			{
				return this._trainingRoomGameItem.extensionGameItem;
			}
			set
			{
				this._trainingRoomGameItem.extensionGameItem = value;
			}
		}

		public Action onTapClose;

		public Action onTapDecide;
	}
}
