/*
 * Keeps one PlayerAvatarAnimation taken from the shared PoolingManager as a child of this object.
 * Init registers the pool if it is missing (one instance at first, growing when short), takes an
 * instance, and places it hidden at the origin with a 1.15 scale. SetUp passes
 * playerAvatarAnimationData to the avatar, and Play shows it and plays Stand. Format gives the
 * instance back to the pool and clears the field. SetUp calls Init, and Play calls SetUp, whenever
 * no instance is held, so any of the three can come first.
 */
using UnityEngine;


using Obtero.Common;
using Obtero.Models.Data;

using At.Pkgs.Logging;

public class GameListAvatarAnimation : BaseGameAnimation
{
    [SerializeField] private PlayerAvatarAnimation _playerAvatarPrefab;
    private PlayerAvatarAnimation _playerAvatarInstance;
    /// <summary>
    /// Write-only from outside. SetUp applies it only when it is not null.
    /// </summary>
    public PlayerAvatarAnimationData playerAvatarAnimationData { private get; set; }
    /// <summary> プレイヤーアバター </summary>
    public PlayerAvatarAnimation playerAvatar
    {
        get
        {
            return _playerAvatarInstance;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // An instance is taken from the pool only when none is held, such as the first call or the
        // first after Format. The parenting, layer, hiding, scale and position below run on every
        // Init.
        if (_playerAvatarInstance == null)
        {
            // 使用するアバターのプール生成
            if (Beltelio.Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>() == false)
            {
                Beltelio.Singleton<PoolingManager>.Instance.AddPoolingObject(_playerAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add);
            }

            // 先頭バッターのアバターを生成
            _playerAvatarInstance = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }
        _playerAvatarInstance.transform.parent = this.transform;
        _playerAvatarInstance.gameObject.layer = transform.gameObject.layer;
        // Stays hidden until Play shows it.
        _playerAvatarInstance.gameObject.SetActive(false);
        _playerAvatarInstance.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
        _playerAvatarInstance.transform.localPosition = Vector3.zero;

        base.Init();
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public override void Format()
    {
        if (_playerAvatarInstance != null)
        {
            Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatarInstance);
            // Cleared so the next Init, SetUp or Play takes a fresh instance instead of using the
            // released one.
            _playerAvatarInstance = null;
        }

        // 終了処理
        base.Format();

    }

    public override void SetUp(params object[] args)
    {
        if (_playerAvatarInstance == null)
        {
            Init();
        }

        if (playerAvatarAnimationData != null)
        {
            _playerAvatarInstance.SetUp(playerAvatarAnimationData);
        }

        base.SetUp(args);
    }

    public override void Play(params object[] args)
    {
        if (_playerAvatarInstance == null)
        {
            // Called with no arguments, so base.SetUp receives an empty array. The later base.Play
            // still gets Play's own args.
            SetUp();
        }

        _playerAvatarInstance.gameObject.SetActive(true);

        _playerAvatarInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);

        base.Play(args);
    }
}
