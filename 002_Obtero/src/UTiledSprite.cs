/*
 * Tiles a sprite by passing repeat counts to the renderer's material as _RepeatX and _RepeatY,
 * while a USprite sets the overall size. UpdateSize sets width and height, which compute the
 * counts and resize the USprite, and then UpdateImage pushes the counts to the material.
 */
using UnityEngine;

// The prefab carried the SpriteRenderer that draws the tiles.
[RequireComponent(typeof(SpriteRenderer))]
public class UTiledSprite : MonoBehaviour {
	[SerializeField]
	Vector2 _repeat;
	[SerializeField]
	USprite _sprite;
	[SerializeField]
	Material _material;

	SpriteRenderer _spriteRenderer;

	public SpriteRenderer spriteRenderer
	{
		get
		{
			if (_spriteRenderer == null)
			{
				_spriteRenderer = GetComponent<SpriteRenderer>();

				// The optional material is also applied on first access, so property use before
				// Awake still gets it.
				if (_material != null)
				{
					_spriteRenderer.material = _material;
				}
			}

			return _spriteRenderer;
		}
	}

	void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();

		if (_material != null)
		{
			_spriteRenderer.material = _material;
		}
	}
	public float width
	{
		get
		{
			return _sprite.width;
		}
		set
		{
			// The repeat count is the target width over one tile's pixel width: 256 over a
			// 64-pixel tile gives 4.
			_repeat.x = value / (spriteRenderer.sprite.bounds.size.x * spriteRenderer.sprite.pixelsPerUnit);
			_sprite.width = value;
		}
	}
	public float height
	{
		get
		{
			return _sprite.height;
		}
		set
		{
			_repeat.y = value / (spriteRenderer.sprite.bounds.size.y * spriteRenderer.sprite.pixelsPerUnit);
			_sprite.height = value;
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
	public void UpdateSize(float width, float height)
	{
		this.width = width;
		this.height = height;

		UpdateImage();
	}
	[ContextMenu("Execute")]
	public void UpdateImage()
	{
		// The setters change only _repeat, so nothing reaches the shader until this runs.
		// Renderer.material gives this renderer its own material instance.
		spriteRenderer.material.SetFloat("_RepeatX", _repeat.x);
		spriteRenderer.material.SetFloat("_RepeatY", _repeat.y);
	}
}
