/*
 * Wraps one pooled player avatar in this transform. Setup fetches and dresses the avatar,
 * DefaultPlay keeps it running from a chosen time, and Move tweens the transform to an offset from
 * its Awake position. Move's start and end callbacks switch the avatar's animation and the sweat
 * particles together. Setup must come before face, Play or DefaultPlay, and Move before
 * isComplete.
 */
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.Data;
using UnityEngine;

public class StartPlayerAvatarController : BaseScript
{
    [SerializeField]
    private ParticleSystem _sweat;

    /// <summary>
    /// This stays null until the first Setup, and later Setup calls reuse it.
    /// </summary>
    private PlayerAvatarAnimation _avatar;

    public BaseAvatarAnimation.Face face
    {
        get
        {
            return this._avatar.face;
        }

        set
        {
            this._avatar.face = value;
        }
    }

    private Vector3 _defaultPosition;
    private Tweener _moveTweener;

    /// <summary>
    /// This reads the tweener from the most recent Move, so it throws NullReferenceException if
    /// Move has never been called.
    /// </summary>
    public bool isComplete
    {
        get
        {
            return this._moveTweener.isComplete;
        }
    }

    public override void Awake()
    {
        base.Awake();

        // Offsets given to Move are added to this position, not to the current one.
        this._defaultPosition = this.transform.localPosition;
    }

    public void Setup(int avatarId, int gender, UIWidget depthTarget, PlayerAvatarAnimationData.CostumeType costumeType = PlayerAvatarAnimationData.CostumeType.Normal)
    {
        if (this._avatar == null)
        {
            this._avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }

        this._avatar.gameObject.SetActive(true);
        this._avatar.transform.parent = this.transform;
        this._avatar.transform.localPosition = Vector3.zero;
        this._avatar.transform.localScale = Vector3.one;
        this._avatar.renderQueueAdjuster.targetWidget = depthTarget;
        this._avatar.direction = BaseAvatarAnimation.Direction.FrontRight;

        // The sweat is hidden and its particles are cleared, so a reused controller starts without
        // leftover sweat.
        this._sweat.gameObject.SetActive(false);
        this._sweat.Clear();

        this._avatar.SetUp(
            new PlayerAvatarAnimationData(
                avatarId,
                gender,
                20000,
                30000,
                PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Uniform],
                PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Face],
                PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Cap],
                PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Emblem],
                0,
                PlayerAvatarAnimationData.DICT_BASE_AVATAR_ITEM_ID[ItemBase.ItemType.Belt],
                40000,
                BaseAvatarAnimation.Figure.Normal,
                costumeType
            ),
            null
        );
    }

    public void ResetPosition()
    {
        this._avatar.transform.localPosition = Vector3.zero;
        this._avatar.transform.localScale = Vector3.one;
    }

    public void Play(PlayerAvatarAnimation.AnimationName animationName)
    {
        this._avatar.Play(animationName);
    }

    /// <summary>
    /// Only the latest move tween is killed, because each Move replaces _moveTweener.
    /// </summary>
    public void Stop()
    {
        if (this._moveTweener != null)
        {
            this._moveTweener.Kill();
        }

        this.StopAllCoroutines();
    }

	public void DefaultPlay(float gotoTime)
	{
		StartCoroutine (CoDefaultAnimation (gotoTime));
	}

	private IEnumerator CoDefaultAnimation(float gotoTime)
	{
        // Run is restarted only when the last clip is not already "RunFront", so a runner that is
        // already running keeps its current run.
        if (_avatar.lastAnimationName != PlayerAvatarAnimation.AnimationName.Run.ToString() + "Front")
        {
			this._avatar.Play (PlayerAvatarAnimation.AnimationName.Run);
        }

		// The GotoTime call happens after the end of the frame, following the Play call above.
		yield return new WaitForEndOfFrame ();

		this._avatar.GotoTime(gotoTime);
	}

	public void Move(float duration, Vector3 move, EaseType eastype = EaseType.EaseInOutSine, 
        PlayerAvatarAnimation.AnimationName startAnimation = PlayerAvatarAnimation.AnimationName.Run, 
        PlayerAvatarAnimation.AnimationName endAnimation = PlayerAvatarAnimation.AnimationName.Run)
    {
		// The tween moves from the current position to _defaultPosition + move; for example, move
		// = (450, 0, 0) with a default at x = 100 ends at x = 550.
		this._moveTweener = HOTween.To(this.transform, duration, new TweenParms().OnStart(() =>
			{
                // The callbacks do nothing while the avatar is inactive. TiredRun shows the sweat,
                // and any other clip hides it and clears it.
                if (_avatar.gameObject.activeSelf)
                {
                    this._avatar.Play(startAnimation);

                    if (startAnimation == PlayerAvatarAnimation.AnimationName.TiredRun)
                    {
                        _sweat.gameObject.SetActive(true);
                        _sweat.Play();
                    }
                    else
                    {
                        _sweat.gameObject.SetActive(false);
                        _sweat.Stop();
                        _sweat.Clear();
                    }

                }
            }).Prop("localPosition", this._defaultPosition + move).Ease(eastype).
            OnComplete(() =>
            {
                if (_avatar.gameObject.activeSelf)
                {
                    this._avatar.Play(endAnimation);

                    if (endAnimation == PlayerAvatarAnimation.AnimationName.TiredRun)
                    {
                        _sweat.gameObject.SetActive(true);
                        _sweat.Play();
                    }
                    else
                    {
                        _sweat.gameObject.SetActive(false);
                        _sweat.Stop();
                        _sweat.Clear();
                    }

                }
            }));
	}
}
