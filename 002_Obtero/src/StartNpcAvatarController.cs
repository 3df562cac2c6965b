/*
 * Shows one pooled NPC avatar under this transform. DefaultPlay loops a cycle clip with a yell
 * every 6 to 10 seconds. Move tweens the transform to an offset from its Awake position. Setup
 * must run before DefaultPlay, since the loop uses the avatar that Setup fetches.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class StartNpcAvatarController : BaseScript
{
    private NpcAvatarAnimation _avatar;

    private Vector3 _defaultPosition;

    public override void Awake()
    {
        base.Awake();

        // Move offsets are measured from here, so Move(d, Vector3.zero) returns to this spot.
        this._defaultPosition = this.transform.localPosition;
    }

    public void Setup(int avatarId, UIWidget depthTarget)
    {
        // The pooled avatar is fetched once and reused on later Setup calls.
        if (this._avatar == null)
        {
            this._avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
        }

        this._avatar.gameObject.SetActive(true);
        this._avatar.transform.parent = this.transform;
        this._avatar.transform.localPosition = Vector3.zero;
        this._avatar.transform.localScale = Vector3.one;
        this._avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
        this._avatar.renderQueueAdjuster.targetWidget = depthTarget;
        this._avatar.SetUp(new NpcAvatarAnimationData(avatarId, BaseAvatarAnimation.Figure.Normal, true, NpcAvatarAnimationData.CostumeType.Normal, 0), null);
    }

    public void DefaultPlay()
    {
        StartCoroutine(CoDefaultAnimation());
    }

    public void Stop()
    {
        this.StopAllCoroutines();
    }

    private IEnumerator CoDefaultAnimation()
    {
        while (true)
        {
            this._avatar.Play(NpcAvatarAnimation.AnimationName.Cycle);
            yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f));
            this._avatar.Play(NpcAvatarAnimation.AnimationName.CycleYell);

            // The loop waits out the yell clip before the cycle restarts.
            while (this._avatar.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void Move(float duration, Vector3 position)
    {
        // The tweener is not kept, so Stop does not halt this move.
        HOTween.To(this.transform, duration, new TweenParms().Prop("localPosition", this._defaultPosition + position).Ease(EaseType.EaseInOutSine));
    }

    private NpcAvatarAnimationData CreateNpcData(int i)
    {
        return new NpcAvatarAnimationData(i, BaseAvatarAnimation.Figure.Normal, false, NpcAvatarAnimationData.CostumeType.Normal, 0);
    }
}
