/*
 * Plays a collected-goods effect. Awake and Setup hide the sprite, light and message, and Setup
 * also picks the sprite for the event and item. Play flies the sprite from a world position to its
 * parent's origin, then shows the light and message and plays the animation.
 */
using UnityEngine;
using Beltelio.Scene;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Obtero.Common;
using Obtero.Models;

public class CyclingGoodsGetAnimation : BaseScript
{
	[SerializeField] private CyclingGoodsSprite _sprite;
	[SerializeField] private GameObject _light;
	[SerializeField] private GameObject _message;
	[SerializeField] private Animation _animation;
	[SerializeField] private float _time = 0.5f;
	private Vector3[] _path = new Vector3[3];

	public override void Awake()
	{
		base.Awake();
		_message.gameObject.SetActive( false );
		_light.gameObject.SetActive( false );
		_sprite.gameObject.SetActive( false );
	}

	public void Setup( int eventId, int itemId )
	{
		_sprite.UpdateSprite( eventId, itemId );
		_message.gameObject.SetActive( false );
		_light.gameObject.SetActive( false );
		_sprite.gameObject.SetActive( false );
	}


	public void Play( Vector3 position )
	{
		_sprite.transform.position = position;
		_sprite.gameObject.SetActive( true );
		_path[0] = _sprite.transform.localPosition;
		_path[2] = Vector3.zero;
		// Middle point of the curve lies 20 units left of the start at 30% of its height; a start
		// of (100, 200) bends through (80, 60) to (0, 0).
		_path[1] = new Vector3( _path[0].x - 20, _path[0].y * 0.3f, 0);

		HOTween.To( _sprite.transform, _time, new TweenParms()
			.Prop( "localPosition", new PlugVector3Path( _path, PathType.Curved ) )
			.Ease( EaseType.Linear )
			.OnComplete( () =>
			{
				_message.gameObject.SetActive( true );
				_light.gameObject.SetActive( true );
				_animation.Play();
			}
			)
		);
	}
}
