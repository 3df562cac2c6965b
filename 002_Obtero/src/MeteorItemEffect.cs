/*
 * Plays the break effects of a meteor brick from four child effects, each cloned once from a
 * prefab under _effectRoot. Setup passes the atlas, brick data and fever state to all four. Play
 * resets them, runs the combination for the chosen EffectType and, when it is done, returns this
 * object to the PoolingManager. Crash runs the broken and smoke effects, Bomb the broken and
 * explosion effects, and SmokePlane only the smoke plane.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero;
using Obtero.Models.Data;

/// <summary>
/// 隕石アイテムエフェクトスクリプト
/// </summary>
public class MeteorItemEffect : BaseScript
{
//==========================================================================================
// MeteorItemEffect: インスペクタ
//==========================================================================================
	[SerializeField]
	private Transform				_effectRoot;

	[SerializeField]
	private MeteorEffectBase		_effectBrokenPrefab;

	private MeteorEffectBase		_effectBroken;

	[SerializeField]
	private MeteorEffectBase		_effectExplosionPrefab;

	private MeteorEffectBase		_effectExplosion;

	[SerializeField]
	private MeteorEffectBase		_effectSmokePrefab;

	private MeteorEffectBase		_effectSmoke;

	[SerializeField]
	private MeteorEffectBase		_effectSmokePlanePrefab;

	private MeteorEffectBase		_effectSmokePlane;

	public enum	EffectType
	{
		Crash,
		Bomb,
		SmokePlane,
	}
	
	public override void Init()
	{
		base.Init();
		
		// Cloning only when the field is empty keeps one set of children across repeated Init
		// calls, e.g. from both Setup and Play.
		if (this._effectBroken == null)
		{
			this._effectBroken				= ObjectUtil.CloneGameObject(_effectBrokenPrefab, _effectRoot);
		}

		if (this._effectExplosion == null)
		{
			this._effectExplosion			= ObjectUtil.CloneGameObject(_effectExplosionPrefab, _effectRoot);
		}

		if (this._effectSmoke == null)
		{
			this._effectSmoke				= ObjectUtil.CloneGameObject(_effectSmokePrefab, _effectRoot);
		}
		
		if (this._effectSmokePlane == null)
		{
			this._effectSmokePlane			= ObjectUtil.CloneGameObject(_effectSmokePlanePrefab, _effectRoot);
		}
	}
	
	public void Setup(UIAtlas atlas, MeteorBrickData meteorData, bool isInFever)
	{
		this.Init();
		
		this._effectBroken.Setup(atlas, meteorData, isInFever);
		this._effectExplosion.Setup(atlas, meteorData, isInFever);
		this._effectSmoke.Setup(atlas, meteorData, isInFever);
		this._effectSmokePlane.Setup(atlas, meteorData, isInFever);
	}
	
	public Coroutine Play(EffectType effectType)
	{
		this.Init();

		this._effectBroken.Reset();
		this._effectExplosion.Reset();
		this._effectSmoke.Reset();
		this._effectSmokePlane.Reset();
		
		// For Crash the caller gets only a 0.2 s wait, so it can resume while the effect keeps
		// playing and later pools itself.
		if (effectType == EffectType.Crash)
		{
			StartCoroutine(CoPlay(effectType));
			
			return (StartCoroutine(CoPlayWait()));
		}
		else
		{
			return (StartCoroutine(CoPlay(effectType)));
		}
	}

	private IEnumerator CoPlayWait()
	{
		yield return new WaitForSeconds(0.2f);
	}

	public IEnumerator CoPlay(EffectType effectType)
	{
		switch (effectType)
		{
		case EffectType.Crash:			yield return (Crash());			break;
		case EffectType.Bomb:			yield return (Bomb());			break;
		case EffectType.SmokePlane:		yield return (Smoke());			break;
		}
		
		// Waits for the end of the frame before pooling.
		yield return new WaitForEndOfFrame();

		// 終了
		PoolingManager.Instance.ReleasePoolingObject<MeteorItemEffect>(this);
	}

	public Coroutine Crash()
	{
		// Inactive objects cannot start coroutines, so null is returned and a caller yielding on
		// it waits just one frame.
		if (gameObject.activeInHierarchy)
		{
			return (StartCoroutine(CoCrash()));
		}

		return (null);
	}
	
	public IEnumerator CoCrash()
	{
		// Both effects start before either is awaited, so they play together; the second wait ends
		// at once if it already finished.
		Coroutine	broken	= this._effectBroken.Play();
		Coroutine	smoke	= this._effectSmoke.Play();
		
		yield return (broken);
		yield return (smoke);
	}
	
	public Coroutine Bomb()
	{
		if (gameObject.activeInHierarchy)
		{
			return (StartCoroutine(CoBomb()));
		}

		return (null);
	}
	
	private IEnumerator CoBomb()
	{
		// Same parallel start as CoCrash, with the explosion in place of the smoke.
		Coroutine	broken	= this._effectBroken.Play();
		Coroutine	bomb	= this._effectExplosion.Play();
		
		yield return (broken);
		yield return (bomb);
	}
	
	public Coroutine Smoke()
	{
		if (gameObject.activeInHierarchy)
		{
			return (StartCoroutine(CoSmoke()));
		}

		return (null);
	}

	public IEnumerator CoSmoke()
	{
		yield return (this._effectSmokePlane.Play());
	}
}
