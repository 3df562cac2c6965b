/*
 * Plays a burst of smoke puffs. Each item starts at its recorded position and tweens outward to a
 * random size over half a second, fading out during the second half before being hidden. Awake
 * records the items' starting positions, so Play can reset and replay the burst each time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// 画像を使った煙エフェクト
/// </summary>
public class SpriteSmokeEffect : EffectBase {

	[SerializeField]
	private int _depth;
	
	[SerializeField]
	private List<LargeBounceSmokeEffectItem> _items;

	private List<Vector3> _defaultPositions;
	
	[SerializeField]
	private float _spread = 3;
	
	[SerializeField]
	private float _maxSize = 1;
	
	[SerializeField]
	private float _miniSize = 0.6f;
	
	private float _duration = 0.5f;

	public int depth
	{
		get{
			return _depth;
		}
		set{
			_depth = value;
		}
	}

	/// <summary>
	/// 各アイテムを非表示にして初期位置を保持する
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();

		_defaultPositions = new List<Vector3>();

		foreach( LargeBounceSmokeEffectItem item in _items )
		{
			item.gameObject.SetActive(false);
			_defaultPositions.Add(item.transform.localPosition);
		}
	}

	public override void Play ()
	{
		base.Play ();

		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		for( int i = 0 ; i < _items.Count ; ++i )
		{
			LargeBounceSmokeEffectItem item = _items[i];
			item.gameObject.SetActive(true);

			ColorObject colorObject = item.colorObject;
			UISprite sprite = item.sprite;

			colorObject.alpha = 1.0f;

			float size = Random.Range(_miniSize,_maxSize);
				// Item depth is an offset from the effect's own depth, so the layering among puffs
				// survives a depth change.
				sprite.depth = depth + item.depth;
				sprite.gameObject.SetActive(true);
				sprite.transform.localScale = Vector3.one;
				sprite.transform.localPosition = _defaultPositions[i];

				// Scaling the start position pushes each puff straight away from the effect
				// origin; (10, 5, 0) with spread 3 ends at (30, 15, 0).
				HOTween.To( sprite.transform, _duration,
			           	new TweenParms()
			           		.Prop("localPosition", _defaultPositions[i] * _spread)
			           		.Prop("localScale",  Vector3.one * size)
			           		.Ease( EaseType.EaseOutCubic)
				);
		}

		// The fade starts halfway through the move and finishes with it.
		yield return new WaitForSeconds(_duration*0.5f);

		foreach( LargeBounceSmokeEffectItem item in _items )
		{
			item.colorObject.ChangeAlpha( 0, _duration*0.5f, null );
		}

		yield return new WaitForSeconds(_duration*0.5f);

		foreach( LargeBounceSmokeEffectItem item in _items )
		{
			item.gameObject.SetActive(false);
		}
	}

	public override void Stop ()
	{
		base.Stop ();
	}
}
