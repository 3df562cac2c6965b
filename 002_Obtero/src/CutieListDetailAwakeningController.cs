/*
 * Shows a toggle button on a character detail view when the paired item can swap between two
 * states, and on tap makes the secondary state primary and hands the item to the list scene to
 * redraw. Initialize and Setup must run before a tap has any effect.
 */
using UnityEngine;
using Obtero.Models.Data;


public class CutieListDetailAwakeningController : MonoBehaviour 
{
	[HeaderAttribute("Button")]
	[SerializeField] GameObject _button = null;
	[SerializeField] UISprite _buttonSprite = null;

	readonly string _toNormalSpriteName = "btn_normal";
	readonly string _toAwakeningSpriteName = "btn_awaken";


	CutieListScene _scene;
	CutieListItemPairData _itemData = null;


	void Awake()
	{
		// as the scene file wired: the button
		UIButtonMessage m = _button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickButton";
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void	Initialize( CutieListScene scene ) 
	{
		_scene = scene;
	}

	public void Setup( CutieListItemPairData itemData )
	{
		_itemData = itemData;
		_itemData.SetPrimary( itemData.primaryData );
		// 切り替え可能かどうか
		if( _itemData.isSwappable ){
			_button.SetActive(true);
			_buttonSprite.enabled = true;
			// The sprite shows the state a tap leads to: awakened data gets the normal sprite,
			// otherwise the awaken sprite.
			string name = (_itemData.primaryData.cutieData.isAwakening)? _toNormalSpriteName : _toAwakeningSpriteName;
			_buttonSprite.spriteName = name;

		}else{
			_button.SetActive(false);
		}
	}

	/// ボタンタップ
	public void OnClickButton()
	{
		if( _itemData == null || !_itemData.isSwappable ) return;

		// 第二のステータスに切り替える
		_itemData.SetPrimary( _itemData.secondaryData );

		// 画像更新
		if( _scene != null){
			_scene.OnTapAwakeningButton(_itemData);
		}
	}





}
