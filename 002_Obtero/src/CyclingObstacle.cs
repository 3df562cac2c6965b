/*
 * Obstacle that hurts the player on touch by passing the ratio given at Setup to GetDamage; its
 * sprite draws at order -2.
 */
using UnityEngine;

using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;

public class CyclingObstacle : CyclingObject {
	[SerializeField] USprite _sprite;

	float _ratio;

	public void Setup(CyclingController controller, CyclingThingData data, float ratio) {
		SetupData(controller, data);
		SetImage();
		_ratio = ratio;
	}

	void SetImage() {
		_sprite.sortingOrder = -2;
	}

	public override void OnTouch (CyclingPlayer playerAvatar) {
		Debug.Log("CyclingObstacle: " + gameObject.name);
		playerAvatar.GetDamage(_ratio);
	}
}
