/*
 * Keeps one instance of an animation prefab under this transform. The instance is created in Init
 * when _loadOnInit is set, or lazily on the first read of animation. DestroyAnimation removes it,
 * so the next read clones the prefab again.
 */
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;

/// <summary>
/// アニメーションのプレハブを管理する
/// </summary>
public class AnimationPrefab : BaseScript
{
    [SerializeField]
    private BaseGameAnimation animationPrefab;
    protected BaseGameAnimation _animation;

    /// <summary>
    /// 初期化時にアニメーションを生成するか
    /// </summary>
    [SerializeField]
    private bool _loadOnInit = true;

    public BaseGameAnimation animation
    {
        get
        {
            if (_animation == null)
            {
                CreateAnimation();
            }

            return _animation;
        }
    }

    /// <summary>
    /// 初期化時にアニメーションを生成する場合
    /// </summary>
    public override void Init()
    {
        if (_loadOnInit && _animation == null)
        {
            CreateAnimation();
        }

        base.Init();
    }

    /// <summary>
    /// アニメーションの生成
    /// </summary>
    protected virtual void CreateAnimation()
    {
        _animation = ObjectUtil.CloneGameObject(animationPrefab, transform);
    }

    public void DestroyAnimation()
    {
        if (_animation != null)
        {
            Destroy(_animation.gameObject);
            _animation = null;
        }
    }

    /// <summary>
    /// Changing the prefab does not touch an existing instance; call DestroyAnimation first so the
    /// next read uses the new prefab.
    /// </summary>
    public void SetAnimationPrefab(BaseGameAnimation prefab)
    {
        animationPrefab = prefab;
    }

    public BaseGameAnimation GetAnimationPrefab()
    {
        return animationPrefab;
    }
}
