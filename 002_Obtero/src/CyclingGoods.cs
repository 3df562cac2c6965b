/*
 * Pickup showing one to three item sprites, with the layout and collider size set by amount. When
 * touched, it waits until it has scrolled left past the player's x. It then reports its position,
 * item and amount to the controller and hides itself.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;

public class CyclingGoods :  CyclingObject {
	[SerializeField] BoxCollider2D _collider;
	[SerializeField] CyclingGoodsSprite[] _sprites;

	int _itemId;
	int _amount;


	public void Setup (CyclingController controller, CyclingThingData data, int itemId, int amount) {
		SetupData(controller, data);
		_itemId = itemId;
		_amount = amount;

		CyclingState state = CyclingLogic.GetState();
		// Needs an active event id; reading Value on a null nullable throws
		// InvalidOperationException.
		int eventId = state.eventId.Value;

		// Always walks exactly three slots; an amount above 3 shows all three but matches no
		// layout branch below, so the previous positions and collider size stay.
		for (int i = 0; i < 3; ++i) {
			CyclingGoodsSprite s = _sprites[i];
			s.gameObject.SetActive(i < amount);
			if (i < amount) {
				s.UpdateSprite(eventId, itemId);
				s.ChangeSize(126);
			}
		}

		if (amount == 1) {
			_sprites[0].transform.localPosition = new Vector3(0, 0, 0);
			_collider.size = new Vector2(80, 80);

		}
		else if (amount == 2) {
			_sprites[0].transform.localPosition = new Vector3(-10, -15, -1);
			_sprites[1].transform.localPosition = new Vector3(10, 15, 0);
			_collider.size = new Vector2(100, 110);
		}
		else if (amount == 3) {
			_sprites[0].transform.localPosition = new Vector3(-30, -15, -2);
			_sprites[1].transform.localPosition = new Vector3(30, -15, -1);
			_sprites[2].transform.localPosition = new Vector3(0, 15, 0);
			_collider.size = new Vector2(140, 110);
		}
	}

	public override void OnTouch (CyclingPlayer playerAvatar) {
		StartCoroutine(GetGoods(playerAvatar.transform.position.x));
	}

	IEnumerator GetGoods(float targetPosition) {
		// Checked once per frame; the pickup is granted only when its x drops below the touch-time
		// player x.
		while (_cachedTransform.position.x >= targetPosition) {
			yield return 0;
		} 
		_controller.GetGoods(_cachedTransform.position, _itemId, _amount);
		gameObject.SetActive(false);
	}
}
