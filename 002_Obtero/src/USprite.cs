/*
 * Sizes a SpriteRenderer to a given width and height by scaling its transform, and picks the
 * sprite by name from a USpriteAtlas. Because of ExecuteInEditMode, Awake also runs in the editor:
 * it caches the components, locks the renderer against inspector edits, and applies the stored
 * name and size. Setting atlas or calling ChangeSprite swaps the sprite, then reapplies _width and
 * _height against the new sprite's bounds.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteRenderer))]
public class USprite : MonoBehaviour {
	[SerializeField]
	USpriteAtlas _atlas;
	[SerializeField]
	string _spriteName;

	SpriteRenderer _spriteRenderer;
	Transform _cachedTransform;

	[SerializeField]
	private float _width = 100;
	[SerializeField]
	private float _height = 100;


	public string spriteName
	{
		get
		{
			return _spriteName;
		}
	}
	public SpriteRenderer spriteRenderer
	{
		get
		{
			if (_spriteRenderer == null)
			{
				_spriteRenderer = GetComponent<SpriteRenderer>();
			}

			return _spriteRenderer;
		}
	} 
	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform== null)
			{
				_cachedTransform = transform;
			}

			return _cachedTransform;
		}
	} 
	public Sprite sprite
	{
		get
		{
			return spriteRenderer.sprite;
		}
	}
	public USpriteAtlas atlas
	{
		get
		{
			return _atlas;
		}
		set
		{
			_atlas = value;

			UpdateImage();
		}
	}
	public float width
	{
		get
		{
			return _width;
		}
		set
		{
			_width = value;

			if (sprite != null)
			{
				// Scale is the target size divided by the sprite's bounds: a width of 100 over
				// bounds of 2 gives an x scale of 50. With no sprite only the field changes, and
				// UpdateSize applies it later.
				cachedTransform.localScale = new Vector3(_width / sprite.bounds.size.x, cachedTransform.localScale.y, 1);
			}
		}
	}
	public float height
	{
		get
		{
			return _height;
		}
		set
		{
			_height = value;

			if (sprite != null)
			{
				cachedTransform.localScale = new Vector3(cachedTransform.localScale.x, _height / sprite.bounds.size.y, 1);
			}
		}
	}
	public int sortingOrder
	{
		get
		{
			return spriteRenderer.sortingOrder;
		}
		set
		{
			spriteRenderer.sortingOrder = value;
		}
	}

	void Awake()
	{
		_cachedTransform = transform;
		_spriteRenderer = GetComponent<SpriteRenderer>();

		// NotEditable keeps the renderer from being edited by hand in the inspector; sprite and
		// size come from this component.
		_spriteRenderer.hideFlags = HideFlags.NotEditable;

		UpdateImage();
	}
	public void ChangeSprite(string name)
	{
		_spriteName = name;

		if (_atlas != null)
		{
			// An unknown name returns null from GetSprite and leaves the renderer empty; with no
			// atlas the current sprite is kept.
			spriteRenderer.sprite = _atlas.GetSprite(name);
		}

		UpdateSize();
	}
	public void UpdateImage()
	{
		ChangeSprite(_spriteName);


	}
	void UpdateSize()
	{
		width = _width;
		height = _height;
	}
	void GetSize()
	{
		if (sprite != null)
		{
			// The inverse of the setters: size equals scale times bounds.
			_width = cachedTransform.localScale.x * sprite.bounds.size.x;
			_height = cachedTransform.localScale.y * sprite.bounds.size.y;
		}
	}
	public void ResetSize()
	{
		if (sprite != null)
        {
            // Bounds times pixelsPerUnit gives pixel size; bounds of 1.28 at 100 pixels per unit
            // give a width of 128.
            width = sprite.bounds.size.x * sprite.pixelsPerUnit;
            height = sprite.bounds.size.y * sprite.pixelsPerUnit;
		}
	}
}
