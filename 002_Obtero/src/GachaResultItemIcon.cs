/*
 * Shows one gacha result item through an ItemIcon, and uses an eyeball sprite to mark featured
 * items. Setup stores the item data and fills the icon. OnClick opens an equip-item dialog for
 * that stored item. Setting depth places the eyeball sprite above the icon.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;

public class GachaResultItemIcon : BaseScript
{
	#region Attributes

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private UISprite _eyeballIcon;

	private GachaGameItemData _gameItemData = null;
	private FieldingPositionType _fieldingPositionType;

	#endregion

	public override void Awake()
	{
		// The prefab's item icon was a whole ItemIcon prefab, with its sprites.
		if (_itemIcon.iconSprite == null) _itemIcon = FromPrefab(_itemIcon);
		base.Awake();
	}

	#region Properties

	/// <summary>
	/// This property is write-only. The eyeball always sits 10 above the icon, for example a depth
	/// of 20 puts the icon at 20 and the eyeball at 30.
	/// </summary>
	public int depth
	{
		set
		{
			_itemIcon.depth = value;
			_eyeballIcon.depth = value + 10;
		}
	}

	#endregion

	#region Methods

	public void Setup( GachaGameItemData gameItemData )
	{
		_gameItemData = gameItemData;
		_itemIcon.SetGameItemData(
			_gameItemData.GetGameItemData(),
			_gameItemData.typeImageNumber,
			null,
			false,
			1 );
		// The eyeball is shown only when the item is featured, and it is hidden again when Setup
		// is called with a non-featured item.
		_eyeballIcon.gameObject.SetActive( _gameItemData.isFeatured );
	}

	private void OnClick()
	{
		// Until Setup has stored data, a click does nothing.
		if ( _gameItemData == null ) { return; }
		// The dialog is built from the stored item's ids and type image, with the draw position
		// type read from MyUserData at click time.
		SceneManager.Instance.AddScene<EquipItemDialogWindow>(
			null,
			new EquipItemDialogWindow.WindowParams(
				MyUserData.Instance.gachaDrawPositionType,
				null,
				_gameItemData.gameItemId,
				_gameItemData.normalSkillId,
				_gameItemData.activeSkillId,
				_gameItemData.typeImageNumber,
				null,
				null,
				null,
				SpriteNameUtil.ColorType.Default,
				false,
				false
			),
			false
		);
	}

	#endregion
}
