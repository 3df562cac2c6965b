/*
 * Button for one world in the world list. Setup stores the world and a click callback and shows
 * the world's name, a tap passes that world back through the callback, and Select highlights the
 * button only when the given world has the same id.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models.Data;

public class RegisterWorldButton : BaseScript {
	public delegate void OnClickWorldButton(WorldData world);

	[SerializeField] ShirinkWidthLabel _buttonLabel;
	[SerializeField] SelectEffect _select;
	
	OnClickWorldButton _onClick;
	WorldData _world;

	public override void Awake() {
		base.Awake();
		// as the prefab wired: the button's own tap
		WireTaps(new GameObject[] { gameObject }, new string[] { "OnClickWorldSelect" });
	}

	public override void OnDestroy() {
		base.OnDestroy ();
		// Clears the callback and world so the destroyed button keeps no reference to them.
		_onClick = null;
		_world = null;
	}

	public void Setup(OnClickWorldButton onClick, WorldData world) {
		_onClick = onClick;
		_world = world;
		_buttonLabel.text = _world.name;
	}

	public void OnClickWorldSelect() {
		if(_onClick != null) {
			_onClick(_world);
		}
	}
	
	public void Select(WorldData world) {
		_select.Select (world != null && (world.id == _world.id));
	}
}
