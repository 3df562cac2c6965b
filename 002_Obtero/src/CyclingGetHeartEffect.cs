/*
 * Plays a particle burst where a heart is collected, drawing instances from per-type pools. Awake
 * makes one prefab child per heart type and pre-fills each pool (10 Normal, 2 Big, 10 Gold, 2
 * BigGold, 1 Rainbow). Play starts a coroutine that takes an instance, places and plays it, polls
 * until it stops and puts it back inactive. An empty pool clones a new instance, so pools only
 * grow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;
using UnityEngine.UI;

public class CyclingGetHeartEffect : BaseScript {
	[SerializeField] List<ParticleSystem> _getHeartEffectListPrefab;
	[SerializeField] Transform _effectRoot;

	/// <summary>
	/// Per type, the inactive instances ready for use; GetEffect takes from the front and
	/// ReturnEffect appends to the back.
	/// </summary>
	Dictionary<CyclingStageHeartData.HeartType, List<ParticleSystem>> _effectsByType;

	public override void Awake() {
		base.Awake();

		_effectsByType = new Dictionary<CyclingStageHeartData.HeartType, List<ParticleSystem>>();
		// as the scene file filled: an effect prefab for each heart type, in the type's order
		_getHeartEffectListPrefab = new List<ParticleSystem>();
		foreach (CyclingStageHeartData.HeartType type in System.Enum.GetValues(typeof(CyclingStageHeartData.HeartType))) _getHeartEffectListPrefab.Add(NGUITools.AddChild<ParticleSystem>(gameObject));
		AddEffect(CyclingStageHeartData.HeartType.Normal, 10);
		AddEffect(CyclingStageHeartData.HeartType.Big, 2);
		AddEffect(CyclingStageHeartData.HeartType.Gold, 10);
		AddEffect(CyclingStageHeartData.HeartType.BigGold, 2);
		AddEffect(CyclingStageHeartData.HeartType.Rainbow, 1);
	}

	void AddEffect(CyclingStageHeartData.HeartType type, int count) {
		var list = new List<ParticleSystem>();
		// The prefab list is indexed by the heart type cast to int, so its order must follow the
		// enum's declaration order.
		var prefab = _getHeartEffectListPrefab[(int)type];
		for (int i = 0; i < count; i++) {
			var effect = prefab.CloneGameObject<ParticleSystem>(_effectRoot);
			effect.gameObject.SetActive(false);
			list.Add(effect);
		}

		_effectsByType.Add(type, list);
	}

	public void Play(Vector3 position, CyclingStageHeartData heart) {
		StartCoroutine(CoPlay(position, heart.type));
	}

	public void Play(Vector3 position, CyclingStageHeartData.HeartType heartType) {
		StartCoroutine(CoPlay(position, heartType));
	}

	private IEnumerator CoPlay(Vector3 position, CyclingStageHeartData.HeartType type) {

		var effect = GetEffect(type);

		effect.transform.position = position;
		// The Z coordinate is reset in local space after the world position is set.
		effect.transform.LocalZ(0f);
		effect.gameObject.SetActive(true);
		if (effect != null) {
			effect.Play();
		}

		// Polled once per frame; the instance is back in the pool only after the particle system
		// stops.
		while (effect.isPlaying) {
			yield return 0;
		}

		ReturnEffect(type, effect);
	}

	ParticleSystem GetEffect(CyclingStageHeartData.HeartType type) {
		var list = _effectsByType[type];
		// If all instances of a type are in use, a fresh clone is made; a third simultaneous Big
		// heart thus creates a third Big instance that stays in the pool afterwards.
		if (list.Count <= 0) {
			var prefab = _getHeartEffectListPrefab[(int)type];
			var effect = prefab.CloneGameObject<ParticleSystem>(_effectRoot);
			effect.gameObject.SetActive(false);
			list.Add(effect);
		}

		var target = list[0];
		list.RemoveAt(0);

		return target;
	}

	void ReturnEffect(CyclingStageHeartData.HeartType type, ParticleSystem effect) {
		var list = _effectsByType[type];
		effect.gameObject.SetActive(false);
		list.Add(effect);
	}

	/// <summary>
	/// Format empties every pool without touching the instances, so later plays fall back to
	/// cloning new ones.
	/// </summary>
	public override void Format()
	{
		base.Format();

		foreach (var list in _effectsByType.Values) {
			list.Clear();
		}
	}
}
