/*
 * Builds and keeps the raid enemy avatars in step with the shared CorpsState from
 * CorpsLogic.GetState(), holding them in one dictionary keyed by enemy id. Setup releases any old
 * avatars and places each current enemy, with a boss taking the reserved boss slot. UpdateEnemies
 * runs two coroutines in order: avatars whose ids left the state run away, and only after every
 * runner finishes are avatars added for new ids. Slots are borrowed from the position manager and
 * returned when an avatar runs away or the boss leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class CorpsEnemyController : BaseScript
{
    private const int MAX_NUM = 7;

    [SerializeField]
    private CorpsEnemyAvatar _avatarPrefab;

    [SerializeField]
    private CorpsBossAvatar _avatarBossPrefab;

    [SerializeField]
    private CorpsPositionManager _positionManager;

    [SerializeField]
    private GoodsDropAnimation _goodsDropAnimationPrefab;

    [SerializeField]
    private Transform _dropItemPlace;

    [SerializeField]
    private CorpsAvatarPosition _bossPosition;

    private CorpsEnemyAvatar.EnemyAvatarDelegate _onTapEnemyAvatar;

    /// <summary>
    /// An id is removed when its avatar runs away or the boss leaves. The key set is compared with
    /// state.corpsEnemies to tell runners from newcomers.
    /// </summary>
    private Dictionary<long, CorpsEnemyAvatar> _enemyAvatars = new Dictionary<long, CorpsEnemyAvatar>();

    public Dictionary<long, CorpsEnemyAvatar> enemyAvatars
    {
        get
        {
            return _enemyAvatars;
        }
    }

    public CorpsBossAvatar bossAvatar
    {
        get;
        set;
    }

    /// <summary>
    /// True from placing a drop animation until its Show callback fires; CoDropItem returns early
    /// without setting it when the enemy has no drops.
    /// </summary>
    public bool isDropItemPlaying
    {
        get;
        set;
    }

    /// <summary>
    /// Rebuilds from scratch. hasBossNow is reset and set again only when a boss actually gets the
    /// boss slot.
    /// </summary>
    public void Setup(CorpsEnemyAvatar.EnemyAvatarDelegate onTapAvatar)
    {
        CorpsState state = CorpsLogic.GetState();
        _onTapEnemyAvatar = onTapAvatar;
        isDropItemPlaying = false;
        foreach (var enemyAvatar in _enemyAvatars.Values)
        {
            if (enemyAvatar != null)
            {
                enemyAvatar.Release();
            }
        }
        _enemyAvatars.Clear();
        var enemies = state.corpsEnemies;
        state.hasBossNow = false;
        foreach (TeamCorpsRaidEnemyData enemy in enemies)
        {
            CorpsAvatarPosition position;
            if (enemy.IsBoss())
            {
                // A null result for the boss slot index is reported as a second boss, and that
                // enemy gets no avatar.
                position = _positionManager.GetPosition(_bossPosition.index);
                if (position == null)
                {
                    ErrorServiceGenerated.New().Report("there are two corps boss,", null, string.Format("there are two boss. generation:{0}", enemy.generation), null, null, MyUserData.Instance.id, delegate {
                        return;
                    }, delegate(Metadata metadata) {
                        return;
                    });
                    continue;
                }
                state.hasBossNow = true;
            }
            else
            {
                position = _positionManager.GetPosition();
            }
            var enemyAvatar = AddEnemyAvatar(enemy, position);
            enemyAvatar.Idle();

            // The cast holds because AddEnemyAvatar takes boss avatars from the CorpsBossAvatar
            // pool.
            if(enemy.IsBoss()) {
                (enemyAvatar as CorpsBossAvatar).ShowTime();
            }
        }
    }

    /// <summary>
    /// Pools a new avatar only when the id is missing or mapped to null. A second call for one id
    /// keeps the same avatar but runs Setup again with the new data and position.
    /// </summary>
    public CorpsEnemyAvatar AddEnemyAvatar(TeamCorpsRaidEnemyData enemy, CorpsAvatarPosition position)
    {
        var enemyId = enemy.id;
        if (!_enemyAvatars.ContainsKey(enemyId) || _enemyAvatars[enemyId] == null)
        {
            CorpsEnemyAvatar avatar = null;
            if (enemy.IsBoss())
            {
                avatar = PoolingManager.Instance.GetPoolingObject<CorpsBossAvatar>();
                bossAvatar = (CorpsBossAvatar)avatar;
            }
            else
            {
                avatar = PoolingManager.Instance.GetPoolingObject<CorpsEnemyAvatar>();
            }
            avatar.transform.parent = transform;
            avatar.transform.localScale = Vector3.one;
            avatar.transform.localPosition = Vector3.zero;
            _enemyAvatars[enemyId] = avatar;
        }
       
        _enemyAvatars[enemyId].Setup(enemy, position, _onTapEnemyAvatar, DropItem);
        return _enemyAvatars[enemyId];
    }

    public delegate void OnCompleteDelegate();

    /// <summary>
    /// New enemies enter only after all runners finish, so the freed slots are back in the manager
    /// before the newcomers ask for theirs.
    /// </summary>
    public void UpdateEnemies()
    {
        RunAway(() =>
        {
            NewEnemiesEnter();
        });
    }

    public void RunAway(OnCompleteDelegate onComplete = null)
    {
        StartCoroutine(CoRunAway(onComplete));
    }

    /// <summary>
    /// Refreshes the life of avatars still in the state, then collects ids that are in the map but
    /// absent from the state. Example: with map {1,2,3} and state {2,3,4}, only 1 runs; 4 is left
    /// to CoNewEnemiesEnter.
    /// </summary>
    private IEnumerator CoRunAway(OnCompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();
        List<long> newEnemyIds = new List<long>();
        List<long> runEnemyIds = new List<long>();
        List<TeamCorpsRaidEnemyData> corpsEnemies = state.corpsEnemies;
        foreach (TeamCorpsRaidEnemyData enemy in corpsEnemies)
        {
            newEnemyIds.Add(enemy.id);
        }
        foreach (var data in corpsEnemies)
        {
            var enemyId = data.id;
            if (_enemyAvatars.ContainsKey(enemyId))
            {
                CorpsEnemyAvatar avatar = _enemyAvatars[enemyId];
                avatar.UpdateLife(data.remainLife, true);
            }
        }
        // Each completion callback decrements this counter; the loop below waits one frame at a
        // time until it is zero, or skips at once if nothing ran.
        int movingCount = 0;
        foreach (var enemyId in _enemyAvatars.Keys)
        {
            if (!newEnemyIds.Contains(enemyId))
            {
                runEnemyIds.Add(enemyId);
            }
        }
        // Runner ids are gathered first because EnemyRunAway removes entries, which can't happen
        // while the keys are enumerated. A boss is neither moved nor removed here.
        foreach (var enemyId in runEnemyIds)
        {
            var enemyAvatar = _enemyAvatars[enemyId];
            if (!enemyAvatar.enemyData.IsBoss())
            {
                ++movingCount;
                EnemyRunAway(enemyAvatar, () =>
                {
                    movingCount--;
                });
            }
        }

        while (movingCount > 0)
        {
            yield return 0;
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// The slot and the map entry are freed at once while the run animation continues; onComplete
    /// waits for the animation.
    /// </summary>
    public void EnemyRunAway(CorpsEnemyAvatar enemyAvatar, OnCompleteDelegate onComplete = null)
    {
        _positionManager.ReturnPosition(enemyAvatar.avatarPosition);
        enemyAvatar.RunAway(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
        _enemyAvatars.Remove(enemyAvatar.enemyData.id);
    }

    public void NewEnemiesEnter(OnCompleteDelegate onComplete = null)
    {
        StartCoroutine(CoNewEnemiesEnter(onComplete));
    }

    /// <summary>
    /// Starts the gate entrance of each missing enemy one frame apart, then waits for all entrances
    /// before onComplete.
    /// </summary>
    private IEnumerator CoNewEnemiesEnter(OnCompleteDelegate onComplete = null)
    {
        CorpsState state = CorpsLogic.GetState();
        List<long> newEnemyIds = new List<long>();
        List<TeamCorpsRaidEnemyData> corpsEnemies = state.corpsEnemies;
        foreach (TeamCorpsRaidEnemyData enemy in corpsEnemies)
        {
            newEnemyIds.Add(enemy.id);
        }
        int movingCount = 0;
        foreach(TeamCorpsRaidEnemyData enemy in corpsEnemies) {
            var enemyId = enemy.id;
            if(!_enemyAvatars.ContainsKey(enemyId)) {
                var avatar = AddEnemyAvatar(enemy, _positionManager.GetPosition());
                avatar.ResetToGate();
                
                ++movingCount;
                avatar.Enter(() =>
                {
                    movingCount--;
                });
                yield return 0;
            }
        }

        while (movingCount > 0)
        {
            yield return 0;
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// If the boss slot is free, it is taken and returned with enemyAvatar null. If an avatar holds
    /// it, that avatar gets another slot, walks there and idles, and is passed out through
    /// enemyAvatar.
    /// </summary>
    public CorpsAvatarPosition GetBossPosition(out CorpsEnemyAvatar enemyAvatar)
    {
        enemyAvatar = null;
        var boss = _positionManager.GetPosition(_bossPosition.index);
        if (boss != null)
        {
            return boss;
        }

        foreach (var enemy in _enemyAvatars.Values)
        {
            if (enemy.avatarPosition.index == _bossPosition.index)
            {
                boss = enemy.avatarPosition;
                enemyAvatar = enemy;
                var newPosition = _positionManager.GetPosition();
                enemy.avatarPosition = newPosition;
                enemy.MoveToTarget(newPosition.transform.position, () =>
                {
                    enemy.Idle();
                });
                return boss;
            }
        }

        // Reached when the slot isn't free and no tracked avatar holds it; the serialized boss
        // position is returned anyway.
        Debug.LogError("Impossible, boss position must being used or empty");
        return _bossPosition;
    }

    public void AllJump()
    {
        foreach (var enemy in _enemyAvatars.Values)
        {
            if (!enemy.enemyData.IsBoss())
            {
                enemy.Jump();
            }
        }
    }

    public CorpsEnemyAvatar FindEnemy(long enemyId)
    {
        foreach (var enemy in _enemyAvatars.Values)
        {
            if (enemy.enemyData.id == enemyId)
                return enemy;
        }

        return null;
    }

    public void ReturnPosition(CorpsAvatarPosition position)
    {
        _positionManager.ReturnPosition(position);
    }

    public void DropItem(CorpsEnemyAvatar enemyAvatar)
    {
        StartCoroutine(CoDropItem(enemyAvatar));
    }

    private IEnumerator CoDropItem(CorpsEnemyAvatar enemyAvatar)
    {
        CorpsState state = CorpsLogic.GetState();
        var dropItems = state.corpsDropItems.FindAll(item => item.teamCorpsRaidEnemyId == enemyAvatar.enemyData.id );
        if (dropItems == null || dropItems.Count <= 0)
            yield break;

        isDropItemPlaying = true;
        var goodsAnimation = PoolingManager.Instance.GetPoolingObject<GoodsDropAnimation>();
        goodsAnimation.transform.parent = _dropItemPlace;
        goodsAnimation.transform.localScale = Vector3.one * 0.6f;
        // Placed at the avatar slot's local position under the drop parent, then shown after 0.4
        // seconds.
        goodsAnimation.transform.localPosition = enemyAvatar.avatarPosition.transform.localPosition;

        yield return new WaitForSeconds(0.4f);
        goodsAnimation.Show(dropItems, () =>
        {
            isDropItemPlaying = false;
        });
    }

    /// <summary>
    /// Without a boss avatar it still calls onComplete, so a caller waiting on the leave goes on.
    /// </summary>
    public void BossLeave(OnCompleteDelegate onComplete)
    {
        if (bossAvatar == null)
        {
            Debug.LogError("boss avatar is null");

            if (onComplete != null)
                onComplete();

            return;
        }

        StartCoroutine(CoBossLeave(onComplete));
    }

    /// <summary>
    /// The boss says its time-up line and leaves the map at once, so Pause and RunAway skip it.
    /// After 2.2 seconds it leaves; its slot is returned and bossAvatar cleared without waiting for
    /// the animation.
    /// </summary>
    private IEnumerator CoBossLeave(OnCompleteDelegate onComplete)
    {
        bossAvatar.ShowFukidashi(bossAvatar.enemyData.timeUpSerif, true);
        _enemyAvatars.Remove(bossAvatar.enemyData.id);
        yield return new WaitForSeconds(2.2f);

        bossAvatar.Leave(() =>
        {
            if (onComplete != null)
                onComplete();
        });

        ReturnPosition(bossAvatar.avatarPosition);
        bossAvatar = null;
    }

    public void Pause()
    {
        foreach (var enemy in _enemyAvatars.Values)
        {
            if (enemy != null)
            {
                enemy.Pause();
            }
        }
    }

    /// <summary>
    /// Every avatar goes back to Idle; nothing records what it was doing before Pause.
    /// </summary>
    public void Resume()
    {
        foreach (var enemy in _enemyAvatars.Values)
        {
            if (enemy != null)
            {
                enemy.Idle();
            }
        }
    }

    public bool ExistEnemy(int positionIndex)
    {
        foreach (var enemy in _enemyAvatars.Values)
        {
            if (enemy.avatarPosition.index == positionIndex)
                return true;
        }
        return false;
    }

    public override void Format()
    {
        base.Format();
        _onTapEnemyAvatar = null;
    }
}
