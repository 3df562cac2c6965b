/*
 * Shows how many goods were collected in practice and places item icons in a panel. Setup reads
 * the collected item count from the practice service state. That count fixes the x position where
 * every new icon starts, so Setup must run before CreateNewIcon. CreateNewIcon clones the icon
 * prefab at that start point and loads the item image, using an error sprite when loading fails.
 * MoveIconsRight slides all tracked icons one icon width to the right, and Format forgets them.
 */
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Service;
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class PracticeResultGoodsInfo : BaseScript
{
	[SerializeField]		private UIAtlas		_commonAtlas;
	[SerializeField]		private UISprite	_goodsIconPrefab;
	[SerializeField]		private UIPanel		_goodsSpritePanel;
	[SerializeField]		private UILabel		_goodsCountLabel;

	private const int _iconWidth = 65;

	private int	_collectionItemNum;

	private List<Transform> _iconTransforms = new List<Transform>();
	
	
	public void CreateNewIcon(ItemData itemData)
	{
		UISprite sprite	= Beltelio.Util.ObjectUtil.CloneGameObject(_goodsIconPrefab, _goodsSpritePanel.transform);
		// Uses the count before this icon is added, so the first icon is GoodsIcon_0.
		sprite.name		= "GoodsIcon_" + _iconTransforms.Count;

		sprite.depth	= 0;
		sprite.transform.localPosition	= GetInitIconLocalPosition();

		sprite.Show(itemData).OnCompleted((op)=>{
			// Falls back to the common atlas error image when loading failed or left the sprite
			// disabled.
			if (!op.Success || !sprite.enabled) {
				sprite.enabled	= true;
				sprite.atlas	= _commonAtlas;
				sprite.spriteName	= "good_img_error";
			}
		});

		_iconTransforms.Add(sprite.transform);
	}

	private Vector3 GetInitIconLocalPosition()
	{
		float posX = 0f;
		float posY = -10f;
		float posZ = 0f;

		// The start x shifts left by half an icon width per extra item: 1 gives 0, 2 gives -32.5
		// and 3 or more gives -65. A count of 0 keeps 0.
		if (_collectionItemNum == 1) {
			posX = 0f;
		}
		else if (_collectionItemNum == 2) {
			posX = - 32.5f;
		}
		else if (_collectionItemNum >= 3) {
			posX = -65f;
		}

		return new Vector3(posX, posY, posZ);
	}

	public Vector3 GetInitIconWorldPosition()
	{
		Vector3 initPosi	= GetInitIconLocalPosition();
		// Converts with this object's transform, giving callers a world point for the icon start.
		return transform.TransformPoint(initPosi);
	}

	public void MoveIconsRight(float time)
	{
		for (int i = 0; i < _iconTransforms.Count; i++) {
			Transform iconTransform	= _iconTransforms[i];
			// Each call adds 65; an icon at -65 ends at 0.
			float posX = iconTransform.localPosition.x + _iconWidth;
			float posY = iconTransform.localPosition.y;
			float posZ = iconTransform.localPosition.z;

			Vector3 aimPosi		= new Vector3( posX, posY, posZ);

			HOTween.To(iconTransform.transform, time, new TweenParms().Prop("localPosition", aimPosi).Ease(EaseType.EaseInCubic));
		}
	}

	
	public void Setup()
	{
		var state = PracticeServiceGenerated.New().GetState();
		_collectionItemNum	= state.collectionItemIds.Count;

		_goodsCountLabel.text	= _collectionItemNum.ToString();
	}

	public override void Format()
	{
		_iconTransforms.Clear();
		base.Format ();
	}
}
