/*
 * Places a decorative sprite from stage data. The base class sets its position, and SetImage picks
 * a sprite and sorting order by type; any type not listed falls back to grass at order -13.
 */
using System;
using UnityEngine;

using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;

public class CyclingDecoration :  CyclingObject {
	[SerializeField] USprite _sprite;

	public void Setup (CyclingController controller, CyclingThingData data) {
		SetupData(controller, data);
		SetImage(data);
	}

	void SetImage(CyclingThingData data) {
		int order = -13;
		string name = "grass";

		switch (data.type) {
		case CyclingThingData.Type.Grass:
			name = "grass";
			order = -4;
			break;
		case CyclingThingData.Type.Guardrail:
			name = "guardrail";
			break;
		case CyclingThingData.Type.Bikesignal:
			name = "bikesignal";
			// The bike signal is also moved to local z -1, in addition to its own sorting order.
			_cachedTransform.LocalZ(-1);
			order = -11;
			break;
		}
		_sprite.sortingOrder = order;
		_sprite.ChangeSprite(name);
		_sprite.ResetSize();
	}
}
