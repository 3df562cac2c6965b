using UnityEngine;

/// <summary>
/// Put by PoolingManager on each copy it makes. While ignoreRepooing is set, ReleasePoolingObject
/// leaves the copy with whoever holds it.
/// </summary>
public class PoolingObject : MonoBehaviour
{
	public bool ignoreRepooing;
}
