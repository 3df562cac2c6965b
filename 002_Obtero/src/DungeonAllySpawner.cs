/*
 * Keeps ally avatars in three groups (waiting, cheer and encounter), each a dictionary keyed by
 * user id that Awake creates, so every public method needs Awake to have run first. AddAllyAvatar
 * clones the prefab under a free slot. MoveAllyAvatar hands an existing controller from one group
 * to another. The Clear methods release and destroy the avatars. A slot counts as free when no
 * avatar in the group is parented to its transform, so the free-slot search reads the scene
 * hierarchy rather than a separate occupancy table.
 */
using Beltelio.Util;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class DungeonAllySpawner : MonoBehaviour
{
	[SerializeField]
	private DungeonAllyController _allyAvatarPrefab;

	[SerializeField]
	private List<DungeonAvatarPosition> _waitingAllyPositions;

	[SerializeField]
	private List<DungeonAvatarPosition> _cheerAllyPositions;

	[SerializeField]
	private DungeonAvatarPosition _encounterAllyPosition;

	public enum AllyRootType
	{
		Waiting,
		Cheer,
		Encounter
	}

	/// <summary>
	/// The outer key is the group and the inner key is the ally's user id, so one user can appear
	/// at most once in each group.
	/// </summary>
	private Dictionary<AllyRootType, Dictionary<long, DungeonAllyController>> _allyLists = new Dictionary<AllyRootType, Dictionary<long, DungeonAllyController>> ();

	public void Awake ()
	{
		_allyLists.Add (AllyRootType.Cheer, new Dictionary<long, DungeonAllyController> ());
		_allyLists.Add (AllyRootType.Encounter, new Dictionary<long, DungeonAllyController> ());
		_allyLists.Add (AllyRootType.Waiting, new Dictionary<long, DungeonAllyController> ());
	}

	/// <summary>
	/// For a user already in the group, the existing controller is reused and SetAvatar is called
	/// again with the newly found free slot instead of cloning.
	/// </summary>
	public DungeonAllyController AddAllyAvatar (DungeonAllyData allyData, AllyRootType type)
	{
		Dictionary<long, DungeonAllyController> list = _allyLists [type];

		// リスト上限数以上の場合はreturn
		if (list.Count >= 5) {
			return null;
		}

		// 表示できる空き位置がない場合はreturn
		DungeonAvatarPosition emptyPosition = GetEmptyAvatarPosition (type);
		if (emptyPosition == null) {
			return null;
		}

		// Cloning happens only for a new user id, and the clone starts as a child of the free
		// slot's transform.
		if (!list.ContainsKey (allyData.userId)) {
			DungeonAllyController allyAvatar = ObjectUtil.CloneGameObject (
				                            _allyAvatarPrefab, emptyPosition.transform
			                            );

			list [allyData.userId] = allyAvatar;
		}

		// 位置セット
		list [allyData.userId].SetAvatar (allyData, emptyPosition);

		return list [allyData.userId];
	}

	// 別リストへ移動
	public DungeonAllyController MoveAllyAvatar (DungeonAllyData allyData, AllyRootType fromType, AllyRootType toType)
	{
		Dictionary<long, DungeonAllyController> fromList = _allyLists [fromType];
		Dictionary<long, DungeonAllyController> toList = _allyLists [toType];

		if (!fromList.ContainsKey (allyData.userId)) {
			// いなかったら新規作成
			if (!toList.ContainsKey (allyData.userId)) {
				return AddAllyAvatar (allyData, toType);
			}
			// The user is in the target group but not in the source, so nothing changes and null
			// is returned.
			return null;
		} else {
			// When the target group already holds five avatars, the avatar is not moved and null
			// is returned.
			if (toList.Count >= 5) {
				// 解放して削除
				fromList [allyData.userId].Release ();
				fromList.Remove (allyData.userId);
				return null;
			}
		}

		// 位置情報取得
		DungeonAvatarPosition emptyPosition = GetEmptyAvatarPosition (toType);

		// The same controller object is moved, not cloned; if the user is already in the target,
		// its existing controller is kept and only the source entry is removed.
		if (!toList.ContainsKey (allyData.userId)) {
			toList.Add (allyData.userId, fromList [allyData.userId]);
			toList [allyData.userId].SetAvatar (allyData, emptyPosition);
		}

		fromList.Remove (allyData.userId);

		return toList [allyData.userId];
	}

	// 対象のリストを取得
	public Dictionary<long, DungeonAllyController> GetAllies (AllyRootType rootType)
	{
		return _allyLists [rootType];
	}

	public void ClearAllies (AllyRootType rootType)
	{
		var list = _allyLists [rootType];

		// Release runs before Destroy for each avatar, and the dictionary is cleared only after
		// the loop, since removing entries while enumerating Values would throw.
		foreach (var avatar in list.Values) {
			avatar.Release ();
			Destroy (avatar.gameObject);
		}

		list.Clear ();
	}

	public void ClearAllAllies ()
	{
		// Only the inner dictionaries are cleared, so enumerating the outer Keys here is allowed.
		foreach (var rootType in _allyLists.Keys) {
			ClearAllies (rootType);
		}
	}

	// 出現位置を返す
	private DungeonAvatarPosition GetEmptyAvatarPosition (AllyRootType rootType)
	{
		// The next free slot is the first one not used by an avatar in the group; Encounter
		// always uses its single position.
		DungeonAvatarPosition emptyPosition = null;

		Dictionary<long, DungeonAllyController> list = _allyLists [rootType];
		switch (rootType) {
		case AllyRootType.Waiting:
			// 空きがあったらそこ
			if (list.Count < _waitingAllyPositions.Count) {
				emptyPosition = FindFreePosition (_waitingAllyPositions, list);
			}
			break;
		case AllyRootType.Cheer:
			if (list.Count < _cheerAllyPositions.Count) {
				emptyPosition = FindFreePosition (_cheerAllyPositions, list);
			}
			break;
		case AllyRootType.Encounter:
			emptyPosition = _encounterAllyPosition;
			break;
		default:
			break;
		}

		return emptyPosition;
	}

	// 誰も使っていない最初の位置を返す
	private DungeonAvatarPosition FindFreePosition (List<DungeonAvatarPosition> positions, Dictionary<long, DungeonAllyController> list)
	{
		// Positions are scanned in list order, so the earliest free slot in the serialized list
		// wins.
		foreach (var position in positions) {
			bool used = false;
			foreach (var avatar in list.Values) {
				// SetAvatar puts each avatar under its slot.
				if (avatar.transform.parent == position.transform) {
					used = true;
					break;
				}
			}
			if (!used) {
				return position;
			}
		}
		return null;
	}
}
