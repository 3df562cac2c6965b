using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

/// <summary>
/// Pools of ready-made copies of prefabs, one pool per component type. Spare copies wait
/// inactive under this manager, which lives across scenes; GetPoolingObject hands one out active
/// and ReleasePoolingObject takes it back.
/// </summary>
public class PoolingManager : Singleton<PoolingManager>
{
	/// <summary>What GetPoolingObject does when a pool has no spare copy.</summary>
	public enum ShortageBehaviour
	{
		/// <summary>Give nothing (null).</summary>
		Fail,
		/// <summary>Make one more copy of the prefab, so the pool grows.</summary>
		Add,
	}

	private class Pool
	{
		public Component prefab;
		public ShortageBehaviour shortageBehaviour;
		public bool dontDestroyOnLoad;
		public Stack<Component> spares = new Stack<Component>();
	}

	private Dictionary<Type, Pool> _pools = new Dictionary<Type, Pool>();

	/// <summary>
	/// Makes count copies of the prefab (one by default) for the pool of T (a pool that exists
	/// gets count more).
	/// dontDestroyOnLoad marks a pool meant to outlive the scene that made it; a pool without it is
	/// removed by that scene with RemovePoolingObject.
	/// </summary>
	public void AddPoolingObject<T>(T prefab, int count = 1, ShortageBehaviour shortageBehaviour = ShortageBehaviour.Fail, bool dontDestroyOnLoad = false) where T : Component
	{
		if (prefab == null)
		{
			Debug.LogError("prefab for the pool of " + typeof(T).Name + " is null");
			return;
		}

		Pool pool;
		if (!_pools.TryGetValue(typeof(T), out pool))
		{
			pool = new Pool();
			_pools.Add(typeof(T), pool);
		}
		pool.prefab = prefab;
		pool.shortageBehaviour = shortageBehaviour;
		pool.dontDestroyOnLoad = dontDestroyOnLoad;

		for (int i = 0; i < count; i++)
		{
			pool.spares.Push(CreateCopy(pool));
		}
	}

	/// <summary>
	/// Makes the pool of T with count copies when there is none yet; a spare copy that runs short
	/// is then made anew.
	/// </summary>
	public void CheckAndAddPoolingObject<T>(T prefab, int count) where T : Component
	{
		if (IsPooling<T>())
		{
			return;
		}
		AddPoolingObject<T>(prefab, count, ShortageBehaviour.Add);
	}

	public bool IsPooling<T>() where T : Component
	{
		return _pools.ContainsKey(typeof(T));
	}

	/// <summary>
	/// A spare copy from the pool of T, active and taken out from under the manager; null when
	/// there is no such pool, or no spare and the pool may not grow.
	/// </summary>
	public T GetPoolingObject<T>() where T : Component
	{
		Pool pool;
		if (!_pools.TryGetValue(typeof(T), out pool))
		{
			Debug.LogError("no pool of " + typeof(T).Name);
			return null;
		}

		Component copy = null;
		while (copy == null && pool.spares.Count > 0)
		{
			// A spare destroyed along with something it was parented to is skipped.
			copy = pool.spares.Pop();
		}
		if (copy == null)
		{
			if (pool.shortageBehaviour != ShortageBehaviour.Add)
			{
				Debug.LogWarning("the pool of " + typeof(T).Name + " is empty");
				return null;
			}
			copy = CreateCopy(pool);
		}

		copy.transform.parent = null;
		copy.gameObject.SetActive(true);
		return (T)copy;
	}

	/// <summary>
	/// Takes a copy back into the pool of T, inactive, under the manager. A copy whose
	/// PoolingObject has ignoreRepooing set is left with its holder; one whose pool is gone is
	/// destroyed.
	/// </summary>
	public void ReleasePoolingObject<T>(T poolingObject) where T : Component
	{
		if (poolingObject == null)
		{
			return;
		}

		PoolingObject marker = poolingObject.GetComponent<PoolingObject>();
		if (marker != null && marker.ignoreRepooing)
		{
			return;
		}

		Pool pool;
		if (!_pools.TryGetValue(typeof(T), out pool))
		{
			Destroy(poolingObject.gameObject);
			return;
		}

		if (pool.spares.Contains(poolingObject))
		{
			return;
		}

		poolingObject.gameObject.SetActive(false);
		poolingObject.transform.parent = transform;
		pool.spares.Push(poolingObject);
	}

	/// <summary>
	/// Removes the pool of T and destroys its spare copies; copies in use stay with their holders.
	/// </summary>
	public void RemovePoolingObject<T>() where T : Component
	{
		Pool pool;
		if (!_pools.TryGetValue(typeof(T), out pool))
		{
			return;
		}
		_pools.Remove(typeof(T));

		foreach (Component spare in pool.spares)
		{
			if (spare != null)
			{
				Destroy(spare.gameObject);
			}
		}
		pool.spares.Clear();
	}

	private Component CreateCopy(Pool pool)
	{
		Component copy = (Component)Instantiate(pool.prefab);
		copy.gameObject.SetActive(false);
		copy.transform.parent = transform;
		if (copy.GetComponent<PoolingObject>() == null)
		{
			copy.gameObject.AddComponent<PoolingObject>();
		}
		return copy;
	}
}
