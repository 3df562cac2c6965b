/*
 * Shows the clear-bonus number and can then fly it to a target. Setup writes the number into both
 * number images and re-centres the object. Play runs the root Animation while the light overlay
 * fades, and ShootItem tweens the whole object to the target and then calls back.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MeteorClearBonusValue : MeteorEffectBase
{
    public delegate void OnCompleteShoot();

    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private ColorObject _light;

    [SerializeField]
    private NumberImage _numberImage;
    [SerializeField]
    private NumberImage _lightNumberImage;

    public override void Awake()
    {
        base.Awake();
        // as the prefab carried: the root's animation
        _root.AddComponent<Animation>();
    }

    /// <summary>
    /// Re-centres the object at local zero, because an earlier ShootItem leaves it at the last
    /// target's position.
    /// </summary>
    public void Setup(int number)
    {
        _numberImage.SetNumber(number);
        _lightNumberImage.SetNumber(number);

        this.transform.localPosition = Vector3.zero;
    }

    public override Coroutine Play()
    {
        base.Play();

        return StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        _root.gameObject.SetActive(true);

        Animation rootAnimation = _root.GetComponent<Animation>();
        rootAnimation.Play();

        // The light overlay fades at the same time as the animation, not after it.
        _light.ChangeAlpha(0, 0.3f);

        while(rootAnimation.isPlaying)
        {
            yield return null;
        }
    }

    public override void Reset()
    {
        base.Reset();

        _light.alpha = 1;
        _root.gameObject.SetActive(false);
    }

    public Coroutine ShootItem(Transform target, OnCompleteShoot onCompleteShoot)
    {
        return StartCoroutine(CoShootItem(target, onCompleteShoot));
    }

    private IEnumerator CoShootItem(Transform target, OnCompleteShoot onCompleteShoot)
    {
        // Tweens the world position toward target.position as read at this moment, so later
        // movement of the target is not followed. EaseInBack pulls the object back a little before
        // it flies.
        Tweener tweener = HOTween.To(
            this.transform,
            MeteorConst.ShootTime,
            new TweenParms().Prop("position", target.position)
                            .Ease(EaseType.EaseInBack)
        );

        while(!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        // The callback is optional and runs only after the tween has completed.
        if(onCompleteShoot != null)
        {
            onCompleteShoot();
        }
    }
}
