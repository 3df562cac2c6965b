/*
 * Moves one eruption sprite in three phases: a ballistic arc, a braking slowdown, and a short
 * tween into the target. Play resets the position to the parent origin, picks a random sideways
 * speed and starts the fall coroutine. The fall coroutine hands over to the brake coroutine, which
 * calls Shoot, and the completion callback fires when that tween ends. The vertical speed comes
 * from force; the caller sets border, isLocal, hex and depth before Play.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;

/// <summary>
/// 噴出するエフェクトひとつひとつを制御するスクリプト
/// </summary>
public class EruptionObject : Beltelio.Scene.BaseScript
{
	public delegate void OnCompleteDelegate();

	[SerializeField]
	private UISprite _sprite;

	[SerializeField]
	private SpriteAnimationObject _spriteAnimation;

	private Transform _target;

	private float _vxp = 600;

	private float _vx;

	private float _vy;

	/// <summary>
	/// Subtracted from the upward speed every second. With a force of 2000, the sprite stops rising
	/// after about 0.25 seconds.
	/// </summary>
	private float _gravity = 8000;

	[HideInInspector]
	public float border = 0;

	[HideInInspector]
	public bool isLocal = false;

	private OnCompleteDelegate _callback;

	private string _hex;
	public string hex
	{
		get{
			return _hex;
		}
		set{
			_hex = value;
			_sprite.color = Beltelio.Util.ColorUtil.HexToColor( _hex );
		}
	}

	private int _depth;

	public int depth
	{
		get{
			return _depth;
		}
		set{
			_depth = value;
			_sprite.depth = _depth;
		}
	}

	public float force
	{
		get{
			return _vy;
		}
		set{
			_vy = value;
		}
	}

	public override void Init ()
	{
		base.Init ();

		_sprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// エフェクトを再生する
	/// </summary>
	/// <param name="target">目標地点</param>
	/// <param name="callback">エフェクト終了時に呼ばれる</param>
	public void Play( Transform target , OnCompleteDelegate callback )
	{
		_target = target;
		_callback = callback;

		_sprite.gameObject.SetActive(true);

		transform.localPosition = Vector3.zero;

		_vx = Random.Range( -_vxp, _vxp );

		StartCoroutine( "CoFallAnimation" );
	}

	/// <summary>
	/// エフェクトを停止する
	/// </summary>
	public void Stop()
	{
		StopCoroutine( "CoFallAnimation" );
		StopCoroutine( "CoBrakeAnimation" );
		// Also stops any Shoot tween still running on this transform.
		HOTween.Kill( transform );
	}

	/// <summary>
	/// エフェクトが落ちていく間に行う演出
	/// </summary>
	/// <returns></returns>
	private IEnumerator CoFallAnimation()
	{
		for( ;; )
		{
			float vx = _vx * Time.deltaTime;
			float vy = _vy * Time.deltaTime;

			_vy = _vy - (_gravity * Time.deltaTime);

			transform.localPosition = transform.localPosition + new Vector3(vx,vy,0);

			// The border is checked only once the sprite is falling, so a start point below the
			// border still gets its full rise.
			if( _vy < 0 )
			{
				if( true == isLocal )
				{
					if( transform.localPosition.y < border )
					{
						StartCoroutine( "CoBrakeAnimation" );
						yield break;
					}
				}
				else
				{
					if( transform.position.y < border )
					{
						StartCoroutine( "CoBrakeAnimation" );
						yield break;
					}
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// エフェクトが下に落ちきって、目標地点に向かうときの演出
	/// </summary>
	/// <returns></returns>
	private IEnumerator CoBrakeAnimation()
	{
		for( ;; )
		{
			float vx = _vx * Time.deltaTime;
			float vy = _vy * Time.deltaTime;
			// Each frame removes 20·deltaTime of the current velocity. At 60 fps that keeps about
			// two thirds per frame, so speed decays quickly toward zero.
			float brakeX = -_vx * ( 20 * Time.deltaTime);
			float brakeY = -_vy * ( 20 * Time.deltaTime);

			_vx = _vx + brakeX;
			_vy = _vy + brakeY;

			transform.localPosition = transform.localPosition + new Vector3(vx,vy,0);
			// Ends once the downward speed has decayed above -1.
			if( _vy > -1 )
			{
				Shoot();
				yield break;
			}

			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// 目標地点に向かって打ち出す演出
	/// </summary>
	private void Shoot()
	{
		HOTween.To(
			transform,
			0.2f,
			new TweenParms()
			.Prop("position", _target.position)
			.Ease( EaseType.EaseInOutSine )
			.OnComplete( delegate()
            {
				if( null != _callback )
				{
					_callback();
					_sprite.gameObject.SetActive(false);
				}
			})
		);
	}

}
