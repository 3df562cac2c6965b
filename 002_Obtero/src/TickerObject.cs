/*
 * Scrolls a sprite horizontally at scroll units per second, wrapping its x position by the atlas
 * sprite width cached in Awake.
 */
using UnityEngine;

public class TickerObject : Beltelio.Scene.BaseScript
{
	[SerializeField]
	UISprite sprite;

	[SerializeField]
	int scroll;

	int _spriteWidth;

	public override void Awake()
	{
		base.Awake();
		_spriteWidth = sprite.GetAtlasSprite().width;
	}

	public void Update()
	{
		float x = scroll * Time.deltaTime + sprite.transform.localPosition.x;

		sprite.transform.localPosition = new Vector3( x % _spriteWidth, sprite.transform.localPosition.y, sprite.transform.localPosition.z );
	}
}
