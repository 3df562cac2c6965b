/*
 * Collectible heart. Setup places it, gives it the CyclingHeart tag and a box collider, and picks
 * the sprite and sizes from the heart type and love card ratio. On touch, it waits until it has
 * scrolled past the player's heart-get position, then reports itself to the controller's GetHeart
 * and hides. Format clears the data before the base clears the controller.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;

public class CyclingHeart :  CyclingObject {
	[SerializeField] USprite _sprite;

	CyclingStageHeartData _data;
	BoxCollider2D _boxCollider;

	public override void Awake() {
		base.Awake();
		_cachedTransform = transform;
		_boxCollider = GetComponent<BoxCollider2D>();
	}

	public void Setup (CyclingController controller, CyclingStageHeartData data, int loveCardRatio) {
		SetupData(controller, data);
		_data = data;
		// as the prefab carried: the box the rider's trigger meets, and the tag it looks for
		_boxCollider = gameObject.AddComponent<BoxCollider2D>(); gameObject.tag = "CyclingHeart";

		_sprite.sortingOrder = -1;

		SetupHeart(loveCardRatio);
	}

	void SetupHeart(int loveCardRatio) {
		// Defaults used by Normal and by any unlisted type: a 42×42 sprite and a 42 box.
		string textureName = "heart";
		float width = 42;
		float height = 42;
		Vector2 boxSize = Vector2.one * 42f;
		Vector2 bigBoxSize = Vector2.one * 100f;
		// Big, BigGold and Rainbow triple the sprite to 126×126 but use a 100 box, smaller than
		// the drawn heart.
		switch (_data.type) {
		case CyclingStageHeartData.HeartType.Normal:
			textureName = "heart";
			break;
		case CyclingStageHeartData.HeartType.Gold:
			textureName = "heart_gold";
			break;
		case CyclingStageHeartData.HeartType.Big:
			textureName = "heart_large";
			width *= 3;
			height *= 3;
			boxSize = bigBoxSize;
			break;
		case CyclingStageHeartData.HeartType.BigGold:
			textureName = "heart_gold_large";
			width *= 3;
			height *= 3;
			boxSize = bigBoxSize;
			break;
		case CyclingStageHeartData.HeartType.Rainbow:
			textureName = "heart_rainbow";
			width *= 3;
			height *= 3;
			boxSize = bigBoxSize;
			break;
		}

		// The ratio is appended as digits, so Gold with ratio 2 becomes heart_gold2.
		textureName += loveCardRatio;

		_sprite.width = width;
		_sprite.height = height;
		_sprite.ChangeSprite(textureName);

		_boxCollider.size = boxSize;
	}

	public override void OnTouch (CyclingPlayer playerAvatar) {
		// The target is the player's heart-get point rather than its transform, which sets how far
		// the heart travels before it is collected.
		StartCoroutine(GetHeartEffect(playerAvatar.HeartGetPosition().x));
	}
	
	IEnumerator GetHeartEffect(float targetPosition) {
		while (_cachedTransform.position.x >= targetPosition) {
			yield return 0;
		} 
		_controller.GetHeart(_cachedTransform.position, _data);
		gameObject.SetActive(false);
	}

	public override void Format () {
		_data = null;
		base.Format ();
	}
}
