/*
 * Drives one dropped pickup from a meteor. SetUp binds a MeteorDropData, picks its sprite and
 * plays the drop animation. ShootItem later flies the sprite to a target with HOTween while a tail
 * stretches from the launch point. When the flight ends, the hit callback receives the drop's
 * value, the tail shrinks over MeteorConst.TailLifeTime, and the item returns itself to the
 * PoolingManager. Update and the shoot coroutine share _startShootPosition and the tail's active
 * state. The coroutine resumes after Update each frame, so during the fade its tail height wins.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Models.Data;
using Obtero.Common;

public class MeteorDropItem : BaseScript {

//==========================================================================================
// MeteorDropItem: インスペクタ
//==========================================================================================
	[SerializeField]
	private UISprite					_sprite;

	[SerializeField]
	private UISpriteAnimation			_spriteAnimation;

	[SerializeField]
	private Animation					_dropAnimation;

	[SerializeField]
	private UISprite					_light;					/*!< 弾いた後に光るUI */

	[SerializeField]
	private UISprite					_shadow;				/*!< 影のUI */

	[SerializeField]
	private UISprite					_tail;					/*!< 尾っぽのUI */

	private Holoville.HOTween.Tweener	_positionTweener;		/*!< 位置のトゥイーン */
	private Holoville.HOTween.Tweener	_scaleTweener;			/*!< スケールのトゥイーン */
	private MeteorDropData				_dropData;				/*!< ドロップデータ */
	private Coroutine					_shootCoroutine;		/*!< 発射中のコルーチン */

	/// <summary>
	/// World position of the sprite when the latest shot began; Update and the fade loop measure
	/// the tail length from it.
	/// </summary>
	private Vector3						_startShootPosition		= Vector3.zero;

	/// <summary>
	/// Tail height is this fraction of the distance, in the tail's local units, between the launch
	/// point and the sprite.
	/// </summary>
	private static readonly float		_tailScale				= 0.5f;

	public MeteorDropData dropData
	{
		get { return (_dropData); }
	}
	
	private void Update()
	{
		// The tail is active only from the frame after a shot starts until its fade ends, so
		// outside a shot Update does nothing.
		if (_tail.gameObject.activeSelf)
		{
			// The rotation is computed from the tail's previous position, before it is moved onto
			// the sprite.
			_tail.transform.localRotation	= Vector3Ext.LookAt2D(_startShootPosition, _tail.transform.position, Vector2.up);
			_tail.transform.position		= _sprite.transform.position;

			// Both points go into the tail's local space so the height, a widget size in local
			// units, matches the distance whatever the parent scale; e.g. 200 local units apart
			// gives height 100.
			Vector4 	startPosition	= _tail.transform.worldToLocalMatrix * _startShootPosition;
			Vector4 	localPosition	= _tail.transform.worldToLocalMatrix * _sprite.transform.position;

			_tail.height	= (int)(Vector3.Distance(startPosition, localPosition) * _tailScale);
		}
	}

//==========================================================================================
// MeteorDropItem: 公開関数
//==========================================================================================
	public void SetUp(bool showImmediate, MeteorDropData dropData, UIAtlas atlas)
	{
		_dropData				= dropData;

		// Resets a fresh or reused item: only the sprite and shadow stay visible, and the scale
		// changed by a shot returns to one.
		_tail.gameObject.SetActive(false);
		_light.gameObject.SetActive(false);
		_shadow.gameObject.SetActive(true);
		_sprite.gameObject.SetActive(true);
		
		_sprite.atlas			= atlas;
		_sprite.transform.localScale	= Vector3.one;
		
		UpdateSprite();
		
		// With showImmediate the drop animation jumps to 90% of its length, so the item appears
		// nearly landed instead of falling from the start.
		if (showImmediate)
		{
			_dropAnimation.Play(dropData.animationName);
			_dropAnimation[dropData.animationName].normalizedTime	= 0.9f;
		}
		else
		{
			_dropAnimation.Play(dropData.animationName);
		}
	}
	
	public void UpdateSprite()
	{
		// An empty name leaves the sprite unchanged; this happens when no data is bound or a Goods
		// drop has no master entry.
		string		name	= string.Empty;
		
		if (_dropData != null)
		{
			switch ((_dropData.dropType))
			{
			case MeteorDropData.Type.BP:
				switch (dropData.meteorType)
				{
				case MeteorData.MeteorSubType.Boss:
				case MeteorData.MeteorSubType.BossFever:
					// Integer Random.Range excludes the upper bound, so one of the variants 1 to 3
					// is picked on every call; boss and boss-fever share one set, special bosses
					// another.
					name	= string.Format("normal_boss_drop_bp_{0}", UnityEngine.Random.Range(1, 4));
					break;
				case MeteorData.MeteorSubType.SpecialBoss:
				case MeteorData.MeteorSubType.SpecialBossFever:
					name	= string.Format("special_boss_drop_bp_{0}", UnityEngine.Random.Range(1, 4));
					break;
				default:
					// Other subtypes use their lowercased enum name as the prefix.
					name	= string.Format("{0}_drop_bp_{1}", _dropData.meteorType.ToString().ToLower(), UnityEngine.Random.Range(1, 4));
					break;
				}
				_spriteAnimation.enabled	= false;
				break;

			case MeteorDropData.Type.Coin:
				// Coins animate through frames named with this prefix; the static name starts on
				// frame 1.
				_spriteAnimation.namePrefix	= "drop_coin_";
				name						= string.Format("{0}", _spriteAnimation.namePrefix + "1");
				_spriteAnimation.enabled	= true;
				break;

			case MeteorDropData.Type.Ability:
				name						= string.Format("drop_ability_{0}", _dropData.abilityType.ToSnakeString());
				_spriteAnimation.enabled	= false;
				break;

			case MeteorDropData.Type.Ball:
				name						= "drop_ball";
				_spriteAnimation.enabled	= false;
				break;

			case MeteorDropData.Type.Goods:
				MeteorDropItemData	dropItemData	= MasterDataManager.GetMeteorDropItem(_dropData.dropValue);
				if (dropItemData != null)
				{
					// D5 zero-pads the product number, e.g. 42 becomes drop_item_00042.
					name					= string.Format("drop_item_{0:D5}", dropItemData.productNumber);
				}
				_spriteAnimation.enabled	= false;
				break;
			}
		}
		
		if (!string.IsNullOrEmpty(name))
		{
			// Assigning only on change keeps MakePixelPerfect from resizing the sprite on every
			// call.
			if (_sprite.spriteName != name)
			{
				_sprite.spriteName	= name;
				_sprite.MakePixelPerfect();
			}
		}
	}

	public Coroutine ShootItem(Transform target, MeteorUIBase.OnHit onHit, long? max = null)
	{
		// Stopping a running shot first keeps one flight per item; callers can yield on the
		// returned Coroutine until the item is hit, faded and pooled.
		if (_shootCoroutine != null)
		{
			StopCoroutine(_shootCoroutine);
		}
		_shootCoroutine	= StartCoroutine(CoShootItem(target, onHit, max));
		return (_shootCoroutine);
	}

//==========================================================================================
// MeteorDropItem: Coroutine 処理
//==========================================================================================
	private IEnumerator CoShootItem(Transform target, MeteorUIBase.OnHit onHit, long? max = null)
	{
		// Unfinished tweens from an earlier shot are killed so two tweens never drive the same
		// transform.
		if (_positionTweener != null
		&&  !_positionTweener.isComplete)
		{
			_positionTweener.Kill();
			_positionTweener	= null;
		}

		if (_scaleTweener != null
		&&  !_scaleTweener.isComplete)
		{
			_scaleTweener.Kill();
			_scaleTweener	= null;
		}

		_startShootPosition	= _sprite.transform.position;

		// Position and scale share MeteorConst.ShootTime and EaseInBack, so the sprite first pulls
		// back, then speeds to the target.
		_positionTweener	= HOTween.To(_sprite.transform, MeteorConst.ShootTime, new TweenParms()
					.Prop("position", target.position).Ease(EaseType.EaseInBack));

		_scaleTweener		= HOTween.To(_sprite.transform, MeteorConst.ShootTime, new TweenParms()
					.Prop("localScale", Vector3.one).Ease(EaseType.EaseInBack));

		// Waits one frame so the tail appears only after the tweens have begun moving the sprite.
		yield return 0;

		_tail.gameObject.SetActive(true);
		
		while (!_positionTweener.isComplete)
		{
			yield return 0;
		}

		// Both tweens started together with the same duration, so this loop usually ends at once.
		while (!_scaleTweener.isComplete)
		{
			yield return 0;
		}

		if (onHit != null)
		{
			// BP drops pass dropPoint plus a friend bonus, which is looked up only when rawPoint
			// is positive and is 0 otherwise; other drops pass dropValue with no bonus; max is
			// passed through unchanged.
			if (_dropData.dropType == MeteorDropData.Type.BP)
			{
				EventFriendBonusData	friendBouns	= (dropData.rawPoint > 0)
														? MasterDataManager.GetEventFriendBonus(dropData.friendNum, dropData.GetFriendBonusConditionType()) : null;

				onHit(_dropData.dropPoint, (friendBouns != null ? friendBouns.bonus : 0), max);
			}
			else
			{
				onHit(_dropData.dropValue, 0, max);
			}
		}

		// The hidden sprite's transform stays at the target and still marks the tail's far end.
		_sprite.gameObject.SetActive(false);
		
		float	startTime	= Time.time;
		float	curTime		= Time.time;
		float	diffTime	= 0f;
		
		// The tail shrinks linearly to zero over TailLifeTime: halfway through, the factor 1 - 0.5
		// leaves a quarter of the distance.
		while ((curTime - startTime) < MeteorConst.TailLifeTime)
		{
			curTime			= Time.time;
			diffTime		= curTime - startTime;

			Vector4		startPosition	= _tail.transform.worldToLocalMatrix * _startShootPosition;
			Vector4		localPosition	= _tail.transform.worldToLocalMatrix * _sprite.transform.position;

			_tail.height	= (int)(Vector3.Distance(startPosition, localPosition) * 0.5f * ( 1f - diffTime / MeteorConst.TailLifeTime));

			yield return 0;
		}

		// Forced to zero because the loop exits before the factor reaches exactly 0.
		_tail.height	= 0;

		_tail.gameObject.SetActive(false);
		
		// 終了
		PoolingManager.Instance.ReleasePoolingObject<MeteorDropItem>(this);
	}

	public void LightUp()
	{
		// SetUp reverses both of these.
		_light.gameObject.SetActive(true);
		_shadow.gameObject.SetActive(false);
	}
}
