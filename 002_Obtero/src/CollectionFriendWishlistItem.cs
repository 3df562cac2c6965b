/*
 * Fills one list row for a friend's wishlist entry and reports the give and hide taps back to the
 * list. SetUp takes a Param from the list item, shows the item icon, item name, team name and
 * player name, builds the avatar animation data that the avatarAnimationData override returns, and
 * then calls RefreshItemAmount. RefreshItemAmount can be rerun to show the current held amount and
 * the remaining requested amount, and to enable giving only while something is held. Both
 * callbacks receive the row's index, which UpdateIndex changes.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using DG.Tweening;
using UnityEngine.UI;

public class CollectionFriendWishlistItem : PlayerFaceListItemBase {

	[SerializeField]
	ItemIcon _itemIcon;

	[SerializeField]
	UILabel _itemName; //アイテム名

	[SerializeField]
	UILabel _schoolName; //学校名
	
	[SerializeField]
	UILabel _playerName; //プレイヤー名
	
	[SerializeField]
	NumberImage _itemHavingAmount; //アイテム所持数
	
	[SerializeField]
	NumberImage _itemRequestingAmount; //募集数
	
	[SerializeField]
	GameObject _itemRequestingAmountLabel; //「お願い」
	
	[SerializeField]
	Button _grantButton; //あげるボタン

	//param入れたクラス
	public class Param{
		public int index;
		public UserCollectionWishlistDetailData userWishlistData;
		public OnSelectButton onGrantWishlistButtonClick;
		public OnSelectButton onCloseWishlistButtonClick;
	}
	
	//ボタンデリゲート
	public delegate void OnSelectButton(int index, UserCollectionWishlistDetailData data);
	
	Param _param;
	
	PlayerAvatarAnimationData _avatarAnimationData;

	public override void SetUp(ListItemParam listItemParam) {
		base.SetUp(listItemParam);

		// val must hold a Param; any other object makes this cast throw.
		_param = (Param)listItemParam.val;
		
		var userWishlistData = _param.userWishlistData;
		
		//アイテムアイコンに反映
		_itemIcon.SetItemData(userWishlistData.itemId, 1);
		
		//アイテム名
		_itemName.text = MasterDataManager.GetItem(userWishlistData.itemId).name;
		
		//学校・サイト等
		_schoolName.text = userWishlistData.team.fullName;
		
		//名前
		_playerName.text = userWishlistData.player.name;
		
		_avatarAnimationData = PlayerAvatarAnimationData.
			Create<AppealPlayerData>(_param.userWishlistData.player, PlayerAvatarAnimationData.CostumeType.Normal);

		//「お願い」文字表示
		_itemRequestingAmountLabel.SetActive(true);
		
		//アイテム「持っている数」「募集数」更新
		RefreshItemAmount();
		

	}
	
	//アイテムの数を更新する
	public void RefreshItemAmount(){
		if (_param == null || _param.userWishlistData == null)
			return;
		
		//渡されたdataを元に持っている数と募集数を計算して更新する
		UserCollectionWishlistDetailData userWishlistData = _param.userWishlistData;
		
		//アイテムをプレゼントできるか確認
		int itemHavingAmount = MyUserData.Instance.GetItemHavingAmount(userWishlistData.itemId);
		//所持数更新
		_itemHavingAmount.SetNumber(itemHavingAmount);

		//募集数更新
		var restAmount = userWishlistData.restAmount ?? (long)0;
		_itemRequestingAmount.SetNumber(restAmount);

		// Enabling depends on the held amount alone: holding 3 enables giving even when the
		// remaining request is 0, and holding 0 disables it.
		_grantButton.IsEnabled = (itemHavingAmount > 0) ? true : false;
	}
	
	public override PlayerAvatarAnimationData avatarAnimationData{
		get{
			return _avatarAnimationData;
		}
	}
	
	//button callback
		//アイテムを渡すボタンタップ
	private void OnGrantButtonClick(){
		if (_param.onGrantWishlistButtonClick != null)
			_param.onGrantWishlistButtonClick(_param.index, _param.userWishlistData);
	}
	
	private void OnCloseWishlistButtonClick(){
		if (_param.onCloseWishlistButtonClick != null)
			_param.onCloseWishlistButtonClick(_param.index, _param.userWishlistData);
	}
	
	public override void Awake() {
		base.Awake();
		// The prefab wired the give button's tap and a UIButtonMessage on the hide button, made here as no field names it.
		_grantButton.onClicked = OnGrantButtonClick;
		GameObject closeButton = new GameObject("_closeButton");
		closeButton.transform.parent = transform;
		// The hide tap sends OnCloseWishlistButtonClick by its name, so renaming that method
		// breaks the hide action.
		UIButtonMessage m = closeButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnCloseWishlistButtonClick";
	}

	//params
	public void UpdateIndex(int newIndex){
		_param.index = newIndex;
	}
	
	#region overrides
	/// <summary>
	/// Empty, so tapping the row itself does nothing; only the give and hide buttons act.
	/// </summary>
	public override void OnClick() {
	}
	#endregion
}
