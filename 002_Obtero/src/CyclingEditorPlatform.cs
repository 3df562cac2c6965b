/*
 * Editor platform whose width comes from saved data and whose height comes from its type. Because
 * of this, isSizeFixed is false and the base stretches the sprite to times grid cells. Reposition
 * keeps the bottom edge in place when the type changes the height.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CyclingEditorPlatform : CyclingEditorObject
{
	public CyclingPlatformData.PlatformType type;

	protected override bool isSizeFixed
	{
		get 
		{
			return false;
		}
	}

	public void Setup(CyclingPlatformData data, USpriteAtlas atlas)
	{
		CoSetup(data, atlas);
		_sprite.ChangeSprite("platform");
		times.x = data.width/gridUnit;
		times.y = data.height / gridUnit;
		type = data.platformType;

		Reposition();
	}

	public override CyclingObjectData GetData()
	{
		CyclingPlatformData platformData = new CyclingPlatformData();
		platformData.position = transform.localPosition;
		platformData.width = (int)times.x * gridUnit;
		platformData.platformType = type;
		return platformData;
	}

	public override void Reposition()
	{
		// Bottom edge under the old height: y 105 with times.y 5 gives 0, and switching to High
		// (times.y 9) moves the centre to 189.
		var oldY = transform.localPosition.y - gridUnit * times.y * 0.5f;
		switch (type) {
			case CyclingPlatformData.PlatformType.Middle:
				this.times.y = 5;
				_sprite.sortingOrder = 9;
				break;
			case CyclingPlatformData.PlatformType.High:
				this.times.y = 9;
				_sprite.sortingOrder = 1;
				break;
		}
		transform.localPosition = new Vector3(transform.localPosition.x, oldY + gridUnit * times.y * 0.5f, 0);
		base.Reposition();
	}
}
