/*
 * Runs a timed sequence of child effects. Particles and the floor start together, the floor stops
 * after 1.5 s, and after a further 0.3 s each item plays 0.2 s after the one before. LateUpdate
 * keeps the whole effect at the target's position.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

public class ExtensionEffect : BaseScript
{

	[SerializeField] private ExtensionEffectItem[] _items;
	[SerializeField] private ExtensionParticleEffect[] _particle;
	[SerializeField] private ExtensionFloorEffect _floor;
	[SerializeField] private Transform _target;

	private Transform _cachedTransform;

	public override void Awake()
	{
		base.Awake();

		_cachedTransform = transform;

		ItemSetting();
	}

	private void ItemSetting()
	{
		foreach(var item in _particle)
			item.gameObject.SetActive(false);

		foreach(var item in _items)
			item.gameObject.SetActive(false);

		_floor.gameObject.SetActive(false);
	}

	public void Play()
	{
		// Hides every child first so a replay starts from the same state.
		ItemSetting();

		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		foreach(var particle in _particle)
		{
			particle.gameObject.SetActive(true);
			particle.Play();
		}

		_floor.gameObject.SetActive(true);
		_floor.Play();

		yield return new WaitForSeconds(1.5f); 
		
		_floor.Stop();

		yield return new WaitForSeconds(0.3f); 

		foreach(var item in _items)
		{
			item.gameObject.SetActive(true);
			item.Play();

			yield return new WaitForSeconds(0.2f);
		}
	}

	public void Stop()
	{
		// Stops only this sequence; coroutines already started inside the floor or particle
		// components keep running.
		StopAllCoroutines();
	}

	private void LateUpdate()
	{
		_cachedTransform.position = _target.position;
	}
}
