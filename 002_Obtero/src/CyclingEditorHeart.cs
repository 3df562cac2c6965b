/*
 * Editor-side heart marker. Setup copies a saved heart's position and type and draws it above
 * platforms and things with sorting order 15. Reposition then picks the sprite for the type before
 * the shared base resizes and snaps it to the grid. GetData turns the placed object back into a
 * CyclingStageHeartData for saving.
 */
using UnityEngine;

[SelectionBase]
[ExecuteInEditMode]
public class CyclingEditorHeart : CyclingEditorObject
{
	public CyclingStageHeartData.HeartType type;

	public void Setup(CyclingStageHeartData data, USpriteAtlas atlas)
	{
		CoSetup(data, atlas);
		this.type = data.type;
		_sprite.sortingOrder = 15;
		Reposition();
	}

	public override CyclingObjectData GetData()
	{
		CyclingStageHeartData heartData = new CyclingStageHeartData();
		heartData.position = transform.localPosition;
		heartData.type = type;
		return heartData;
	}

	public override void Reposition()
	{
		// Types not listed fall back to the plain heart sprite. The chosen name also becomes the
		// GameObject name, so the hierarchy shows the type.
		var spriteName = "heart";
		switch (type) {
			case CyclingStageHeartData.HeartType.Normal: {
				spriteName = "heart";
				this.times = Vector2.one;
				break;
			}
			case CyclingStageHeartData.HeartType.Gold: {
				spriteName = "heart_gold";
				this.times = Vector2.one;
				break;
			}
			case CyclingStageHeartData.HeartType.Big: {
				spriteName = "heart_large";
				this.times = Vector2.one * 3f;
				break;
			}
			case CyclingStageHeartData.HeartType.BigGold: {
				spriteName = "heart_gold_large";
				this.times = Vector2.one * 3f;
				break;
			}
			case CyclingStageHeartData.HeartType.Rainbow: {
				spriteName = "heart_rainbow";
				this.times = Vector2.one * 3f;
				break;
			}
			default:{
				this.times = Vector2.one;
			} break;
		}
		_sprite.ChangeSprite(spriteName);
		gameObject.name = spriteName;
		base.Reposition();
	}
}
