/*
 * Launches a set of EruptionObject particles at a target, 0.02 seconds apart, and reports back
 * through two callbacks. Awake gives each particle a distinct upward force and shuffles the order.
 * Play stores the target and callbacks and starts a coroutine. That coroutine copies the shared
 * inspector settings (border, local flag, colour, depth) onto each particle before launching it.
 * Each particle reports to OnEruptionComplete, which counts them and fires the final callback once
 * the count reaches the array length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 噴出するエフェクトの管理クラス
/// </summary>
public class EruptionContainer : Beltelio.Scene.BaseScript {

	/// <summary>
	/// エフェクトが噴出してきたとき最初に当たるときのタイミングを返します
	/// </summary>
	public delegate void OnHitDelegate();

	/// <summary>
	/// エフェクトが噴出して終了したときのタイミングを返します
	/// </summary>
	public delegate void OnCompleteDelegate();

	[SerializeField]
	private EruptionObject[] _eruptions;

	[SerializeField]
	private float _border;

	[SerializeField]
	private bool _isLocal;

	[SerializeField]
	private string _hex;

	[SerializeField]
	private int _depth;

	private Transform _target;

	private OnHitDelegate _hitCallback;

	private OnCompleteDelegate _completeCallback;

	private int _completeCount;

	private List<float> _vypList;

	public override void Awake ()
	{
		base.Awake ();


		_vypList = new List<float>();

		// Splits a 1600-wide range into one slot per eruption so their forces differ. With four
		// eruptions, unit is 400 and eruption 1 gets 1200 plus a value from 400 to 800, a force
		// between 1600 and 2000.
		float unit = 1600f/_eruptions.Length;
		for( int i=0 ; i < _eruptions.Length ; ++i )
		{
			float from = unit * i;
			float to = unit * (i+1);
			_vypList.Add( 1200 + Random.Range(from,to) );
		}

		for( int i=0 ; i < _eruptions.Length ; ++i )
		{
			// Random pairwise swaps mix the slot order so successive launches don't rise in steady
			// steps. The int overload of Random.Range excludes its upper bound.
			int from = Random.Range(0,_eruptions.Length - 1);
			int to = Random.Range(0,_eruptions.Length - 1);
			float vyp = _vypList[from];

			_vypList[from] = _vypList[to];
			_vypList[to] = vyp;
		}
	}

	/// <summary>
	/// エフェクトを再生する
	/// </summary>
	/// <param name="target">出現位置</param>
	/// <param name="hitCallback">最初に当たるときのタイミング</param>
	/// <param name="completeCallback">エフェクトが終了するときのタイミング</param>
	public void Play(Transform target, OnHitDelegate hitCallback, OnCompleteDelegate completeCallback )
	{
		_target = target;
		_hitCallback = hitCallback;
		_completeCallback = completeCallback;
		_completeCount = 0;

		StartCoroutine( "CoPlayAnimation" );
	}

	private IEnumerator CoPlayAnimation()
	{
		for( int i = 0 ; i < _eruptions.Length ; ++ i )
		{
			EruptionObject eruption = _eruptions[i];
			eruption.border = _border;
			eruption.isLocal = _isLocal;
			if( string.IsNullOrEmpty(_hex) == false )
			{
				eruption.hex = _hex;
			}
			eruption.depth = _depth;

			eruption.force = _vypList[i];


			eruption.Play( _target, OnEruptionComplete );

			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// エフェクトを停止する
	/// </summary>
	public void Stop()
	{
		StopCoroutine( "CoPlayAnimation" );

		foreach( EruptionObject e in _eruptions )
		{
			e.Stop();
		}
	}

	/// <summary>
	/// エフェクトが終了
	/// </summary>
	private void OnEruptionComplete()
	{
		_completeCount += 1;

		if( null != _hitCallback )
		{
			_hitCallback();
		}

		if( _eruptions.Length <= _completeCount && 
		   null != _completeCallback )
		{
			_completeCallback();
		}
	}
}
