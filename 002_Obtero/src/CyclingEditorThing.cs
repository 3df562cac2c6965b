/*
 * Editor object for miscellaneous stage things. Setup copies the type and two values and draws
 * with sorting order 11. Reposition picks a sprite by type and names the GameObject after the type
 * before the base snaps it to the grid.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CyclingEditorThing : CyclingEditorObject
{
	public CyclingThingData.Type type;
	public int value1, value2;

	public void Setup(CyclingThingData data, USpriteAtlas atlas)
	{
		CoSetup(data, atlas);
		type = data.type;
		value1 = data.value1;
		value2 = data.value2;
		_sprite.sortingOrder = 11;
		
		Reposition();
	}

	public override CyclingObjectData GetData()
	{
		CyclingThingData thingData = new CyclingThingData();
		thingData.position = transform.localPosition;
		thingData.type = type;

		// Only Obstacle writes value1 into the saved data. Every other type, and value2 for all
		// types, is saved at the field default of zero.
		switch (type) {
			case CyclingThingData.Type.Obstacle:
				thingData.value1 = value1;
				break;
		}
		return thingData;
	}

	public override void Reposition()
	{
		var spriteName = "grass";
		switch (type) {
			case CyclingThingData.Type.Grass: {
				spriteName = "grass";
				break;
			}
			case CyclingThingData.Type.Obstacle: {
				spriteName = "porl";
				break;
			}
			case CyclingThingData.Type.Trigger:{
				spriteName = "trigger";
				break;
			}
			case CyclingThingData.Type.Goods:{
				spriteName = "giftbox";
				break;
			}
			case CyclingThingData.Type.Guardrail:{
				spriteName = "guardrail";
				break;
			}
			case CyclingThingData.Type.Bikesignal:{
				spriteName = "bikesignal";
				break;
			}
		}
		gameObject.name = type.ToString();
		_sprite.ChangeSprite(spriteName);
		base.Reposition();
	}
}
