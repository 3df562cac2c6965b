/*
 * Builds enemy objects from master monster data. The public SpawnEnemy looks up the monster, picks
 * a prefab by its animation type and passes it to the private overload. That overload instantiates
 * the prefab and sets it up under this spawner with the monster's scale. Awake fills the
 * nine-entry prefab table that the lookup indexes.
 */
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class DungeonEnemySpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _enemyPrefabs;

	public void Awake ()
	{
		// as the scene file filled: an enemy prefab for each animation type, each carrying its controller
		_enemyPrefabs = new GameObject[9];
		for (int i = 0; i < _enemyPrefabs.Length; i++) _enemyPrefabs [i] = Resources.Load<DungeonEnemyController> ("DungeonEnemyController").gameObject;
	}

	public GameObject SpawnEnemy (int monsterId, int depth = 30)
	{
		GameObject ret = null;
		GameObject enemyPrefab = null;
		float scale = 1f;

		DungeonMonsterData monster = MasterDataManager.GetDungeonMonster (monsterId);
		if (monster == null) {
			Debug.LogWarning ("Monster data not exists, id: " + monsterId);
			return null;
		}

		// アニメーションごとに煩雑だけどハードコードで実装
		int animationType = monster.animationType;
		// Animation types are 1-based: type 1 maps to index 0 and type 9 to index 8, and anything
		// else logs a warning and returns null.
		if (animationType >= 1 && animationType <= 9) {
			enemyPrefab = _enemyPrefabs[animationType - 1];
		} else {
			Debug.LogWarning ("Monster Animation Type is invalid, id: " + monsterId);
			return null;
		}

		scale = monster.scale;

		ret = SpawnEnemy (enemyPrefab, monsterId, scale, depth);

		return ret;

	}

	private GameObject SpawnEnemy (GameObject prefab, int monsterId, float scale, int depth = -1)
	{
		if (prefab == null) {
			return null;
		}

		GameObject ret = Instantiate (prefab) as GameObject;
		var enemy = ret.GetComponent<DungeonEnemyController> ();

		// SetAvatar receives this spawner's transform with the id and depth, and the monster's
		// scale is applied afterwards.
		enemy.SetAvatar (transform, monsterId, depth);
		enemy.SetScale (scale, true);

		return ret;
	}

}
