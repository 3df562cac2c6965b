/*
 * Shows the player's avatar inside this object. The first Setup takes an instance from the pooling
 * manager, registering the prefab first if no pool exists, and later calls reuse that instance.
 * Each call reparents it here, matches the layer, scales it, faces it front-right and plays its
 * stand pose once it is set up.
 */
using UnityEngine;
using Obtero.Models.Data;
using SmoothMoves;

/// <summary>
/// スカウト版プロフィールビュー-プレイヤーのアバター
/// </summary>
public class ScoutProfilePlayerAvatar : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private PlayerAvatarAnimation _playerAvatarPrefab;
    private PlayerAvatarAnimation _playerAvatarInstance;

    public void Setup(PlayerAvatarAnimationData avatarData)
    {
        // Only the first call draws from the pool; later calls reconfigure the same instance.
        if (_playerAvatarInstance == null)
        {
            //アバター
            if (Beltelio.Singleton<PoolingManager>.Instance.IsPooling<global::PlayerAvatarAnimation>() == false)
            {
                Beltelio.Singleton<PoolingManager>.Instance.AddPoolingObject(_playerAvatarPrefab);
            }

            _playerAvatarInstance = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }

        _playerAvatarInstance.gameObject.SetActive(true);
        _playerAvatarInstance.transform.parent = transform;
        _playerAvatarInstance.gameObject.layer = transform.gameObject.layer;
        _playerAvatarInstance.transform.localScale = new Vector3(0.65f, 0.65f, 1f);

        //前面を向くようになっているので右向きに方向修正
        _playerAvatarInstance.transform.localPosition = new Vector3(0, 0, -1);
        _playerAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;

        //アバターセットアップ
        _playerAvatarInstance.SetUp(avatarData, () =>
        {
            // StandThenPause runs from the SetUp callback, after the avatar data has been applied.
            _playerAvatarInstance.StandThenPause();
        });
    }
}
