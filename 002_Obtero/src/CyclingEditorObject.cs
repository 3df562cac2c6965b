/*
 * Shared base for stage editor objects: it keeps a USprite on the same GameObject, sizes it in
 * units of gridUnit pixels and snaps the object's position onto that grid. Subclasses call CoSetup
 * first, set their own fields, then call Reposition. Reposition either derives times from the
 * sprite's own size or, when isSizeFixed is false, stretches the sprite to times grid cells.
 */
using UnityEngine;

public class CyclingEditorObject : MonoBehaviour
{
	protected USprite _sprite;
	public Vector2 times = new Vector2(1, 1);

	void Awake()
	{
		_sprite = GetComponent<USprite>();
		if (_sprite == null) {
			_sprite = gameObject.AddComponent<USprite>();
		}
	}

	protected virtual bool isSizeFixed {
		get {
			return true;
		}
	}

	public static int gridUnit = 42; // width and height

	protected void CoSetup(CyclingObjectData data, USpriteAtlas atlas)
	{
		transform.localPosition = data.position;
		transform.localScale = Vector3.one;
		if (_sprite == null) {
			_sprite = gameObject.AddComponent<USprite>();
		}

		_sprite.atlas = atlas;
		times = Vector2.one;
	}

	public virtual void Reposition()
	{
		if (_sprite == null) {
			_sprite = GetComponent<USprite>();
		}
	
		if (isSizeFixed) {
			_sprite.ResetSize();
			times.x = Mathf.CeilToInt(_sprite.width / gridUnit);
			times.y = Mathf.CeilToInt(_sprite.height / gridUnit);
		}
		else {
			_sprite.width = (int)times.x * gridUnit;
			_sprite.height = (int)times.y * gridUnit;
		}
		transform.localPosition = GetPositionToPlace();
	}

	Vector3 GetPositionToPlace()
	{
		var localPosition = transform.localPosition;
		Vector3 newPosition;

		int x = Mathf.FloorToInt(localPosition.x / gridUnit);
		int y = Mathf.FloorToInt(localPosition.y / gridUnit);
		// Odd sizes are centred in a cell and even sizes sit on a grid line. With gridUnit 42, x
		// 100 floors to cell 2, giving 105 for times.x 1 and 84 for times.x 4.
		newPosition = new Vector3((x + (times.x%2==0?0:0.5f)) * gridUnit, (y + (times.y % 2 == 0 ? 0 : 0.5f)) * gridUnit, 0);
		return newPosition;
	}

	public int GetSortOrder()
	{
		return _sprite.sortingOrder;
	}

	[ContextMenu("Execute")]
	public void Apply()
	{
		Reposition();
	}

	public virtual CyclingObjectData GetData()
	{
		CyclingObjectData objectData = new CyclingObjectData();
		objectData.position = transform.localPosition;
		return objectData;
	}
}
