/*
 * Creates one smoke sprite from a prefab as a child centred on this item. It exposes that sprite's
 * UISprite and ColorObject for SpriteSmokeEffect to animate, and depth is added to the effect's
 * depth.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 煙エフェクトのアイテム
/// 煙の数値を保持するために使われている
/// </summary>
public class LargeBounceSmokeEffectItem : Beltelio.Scene.BaseScript {

	[SerializeField]
	private int _depth;

	[SerializeField]
	private GameObject _smokePrefab;


	private UISprite _sprite;

	private ColorObject _colorObject;


	public int depth{
		get{
			return _depth;
		}
	}

	public UISprite sprite{
		get{
			return _sprite;
		}
	}

	public ColorObject colorObject{
		get{
			return _colorObject;
		}
	}

	public override void Awake ()
	{
		base.Awake ();

		// Done in Awake so sprite and colorObject exist before any Play.
		GameObject go = GameObject.Instantiate( _smokePrefab ) as GameObject;
		_sprite = go.GetComponent<UISprite>();
		_colorObject = go.GetComponent<ColorObject>();
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}

}
