/*
 * Plays the rank-up celebration: an avatar cheering, a rank number rolling from the old value to
 * the new one, and a window listing the practised abilities before and after. Awake records the
 * layout positions and builds the ability rows. Initilalize puts every part back in its starting
 * state. Setup takes the two player snapshots and the avatar. Play takes the old and new numbers
 * and runs a timed coroutine. That coroutine invokes the callback once the window and rank number
 * have settled, while the title text keeps jumping.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Beltelio.Scene;
using UnityEngine;

public class RankUpAnimation : BaseGameAnimation
{
    [SerializeField]
    private TextJumpAnimation text;
    [SerializeField]
    private GameObject avatarContainer;
    [SerializeField]
    private GameObject rankContainer;
    [SerializeField]
    private GameObject lightContainer;
    [SerializeField]
    private GameObject bgContainer;
    [SerializeField]
    private GameObject relief;
    [SerializeField]
    private NumberImage rankNumber;
    [SerializeField]
    private NumberImage currentNumber;
    [SerializeField]
    private ColorObject currentNumberColor;
    [SerializeField]
    private NumberImage rankupNumber;
    [SerializeField]
    private ColorObject rankupNumberColor;
    [SerializeField]
    private UIWidget avatarDepthWidget;

    [SerializeField]
    private GameObject container;

    [SerializeField]
    private UIPanel _rankUpWindowPanel;

    [SerializeField]
    private UIPanel _rankUpTextPanel;

    [SerializeField]
    private UIPanel _rankUpPanel;

    [SerializeField]
    private PracticeResultRankupAbilityInfo[] _abilityInfos;

    private OnBaseGameAnimationComplete _callback;
    private PlayerAvatarAnimation _playerAvatar;

    private Vector3 _textOriginalPosition;
    private Vector3 _containerOriginalPosition;

    private PlayerLargeData _beforePlayer;
    private PlayerLargeData _afterPlayer;

    /// <summary>
    /// Vertical distance in local units that the old and new numbers travel while they swap.
    /// </summary>
    private int _slideLong = 80;


    public override void Awake()
    {
        base.Awake();
        // These positions are the tween targets in CoPlayAnimation; Initilalize moves both objects
        // to the origin before each play.
        _textOriginalPosition = text.transform.localPosition;
        _containerOriginalPosition = container.transform.localPosition;
        _rankUpTextPanel.gameObject.SetActive(false);
        _rankUpWindowPanel.gameObject.SetActive(false);
        _rankUpPanel.gameObject.SetActive(false);
        // The scene file held, in the ability window, a row for each of the four abilities a position practises.
        _abilityInfos = new PracticeResultRankupAbilityInfo[4];
        for (int i = 0; i < _abilityInfos.Length; i++)
        {
            _abilityInfos[i] = NGUITools.AddChild(_rankUpWindowPanel.gameObject, Resources.Load<GameObject>("PracticeResultRankupAbilityInfo")).GetComponent<PracticeResultRankupAbilityInfo>();
        }
    }

    public override void Init()
    {
        base.Init();
        Initilalize();
    }

    private void Initilalize()
    {
        container.SetActive(false);
        text.gameObject.SetActive(false);
        _rankUpWindowPanel.gameObject.SetActive(false);
        rankupNumber.gameObject.SetActive(false);

        text.transform.localPosition = Vector3.zero;
        container.transform.localPosition = Vector3.zero;
        // Starting at scale 0.1 lets the later tweens pop the text and container up to full size.
        text.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        container.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        currentNumberColor.transform.localScale = new Vector3(1f, 1f, 1f);
        currentNumberColor.transform.localPosition = Vector3.zero;
        // The new number waits 80 units above and fully transparent. The old number sits at the
        // origin and is opaque.
        rankupNumberColor.transform.localPosition = new Vector3(0f, _slideLong, 0f);
        _rankUpWindowPanel.alpha = 0f;
        rankupNumberColor.alpha = 0;
        currentNumberColor.alpha = 1;

        // The ability rows are filled only after Setup has supplied both snapshots; on the Init
        // path before Setup they are left unchanged.
        if (_beforePlayer != null && _afterPlayer != null)
        {
            var types = _beforePlayer.positionData.abilityTypesForPractice;
            for (int i = 0; i < types.Count; i++)
            {
                var type = types[i];
                _abilityInfos[i].Set(type, _beforePlayer.GetUpperAbility(type), _afterPlayer.GetUpperAbility(type));
            }
        }
    }

    public void Setup(PlayerLargeData beforePlayer, PlayerLargeData afterPlayer, PlayerAvatarAnimation playerAvatarAnimation)
    {
        _beforePlayer = beforePlayer;
        _afterPlayer = afterPlayer;
        _playerAvatar = playerAvatarAnimation;
        _playerAvatar.transform.parent = avatarContainer.transform;
        _playerAvatar.transform.localPosition = Vector3.zero;
        // Parents the avatar under this animation at a fixed enlarged scale. It also points its
        // render-queue adjuster at avatarDepthWidget so it draws at that widget's depth.
        _playerAvatar.transform.localScale = new Vector3(2.85f, 2.85f, 1f);
        _playerAvatar.renderQueueAdjuster.targetWidget = avatarDepthWidget;
        _playerAvatar.gameObject.SetActive(true);
        _playerAvatar.Stop();
        _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Joy);
        _playerAvatar.face = PlayerAvatarAnimation.Face.Smiley;
        _playerAvatar.currentWrapMode = WrapMode.Loop;
        Initilalize();
    }

    public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
    {
        base.Play(callback, args);
        // With fewer than two arguments nothing plays and the callback is not kept.
        if (args.Length < 2) return;
        _callback = callback;
        // args[0] is shown as the current number and args[1] as the one it rolls up to.
        var before = (int)args[0];
        var after = (int)args[1];
        currentNumber.SetNumber(before);
        rankupNumber.SetNumber(after);

        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// Timeline from start: the text pops in over 0.3 s; at 0.1 s the container pops in and the
    /// avatar restarts its Joy loop; at 0.7 s the relief grows to 1.5. At 1.1 s the numbers swap,
    /// and at 1.4 s the window fades in. After that fade the relief and rank number settle to scale
    /// 1, and about 0.4 s later the text starts jumping and the callback fires.
    /// </summary>
    private IEnumerator CoPlayAnimation()
    {
        _rankUpTextPanel.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
        HOTween.To(
            text.transform,
            0.3f,
            new TweenParms().Prop("localPosition", _textOriginalPosition)
                .Prop("localScale", new Vector3(1f, 1f, 1f))
                .Ease(EaseType.EaseOutBack)
        );
        yield return new WaitForSeconds(0.1f);
        _rankUpPanel.gameObject.SetActive(true);
        container.SetActive(true);

        _playerAvatar.Stop();
        _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Joy);
        _playerAvatar.currentWrapMode = WrapMode.Loop;
        HOTween.To(
            container.transform,
            0.3f,
            new TweenParms().Prop("localPosition", _containerOriginalPosition)
                .Prop("localScale", new Vector3(1f, 1f, 1f))
                .Ease(EaseType.EaseOutBack)
        );
        yield return new WaitForSeconds(0.6f);
        HOTween.To(
            relief.transform,
            0.3f,
            new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1.5f))
                .Ease(EaseType.EaseOutBack)
        );
        yield return new WaitForSeconds(0.4f);
        rankupNumber.gameObject.SetActive(true);
        // The new number slides down from y = 80 to 0 while the old one slides from 0 to -80, so
        // the new value appears to push the old one out.
        HOTween.To(
            rankupNumber.transform,
            0.2f,
            new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f))
                .Ease(EaseType.EaseInOutCubic)
        );
        rankupNumberColor.ChangeAlpha(1, 0.1f);
        HOTween.To(
            currentNumber.transform,
            0.2f,
            new TweenParms().Prop("localPosition", new Vector3(0f, -_slideLong, 0f))
                .Ease(EaseType.EaseInOutCubic)
        );

        yield return new WaitForSeconds(0.1f);
        currentNumberColor.ChangeAlpha(0, 0.1f);

        yield return new WaitForSeconds(0.2f);
        _rankUpWindowPanel.gameObject.SetActive(true);
        var t = HOTween.To(
            _rankUpWindowPanel,
            0.2f,
            new TweenParms().Prop("alpha", 1)
        );
        // Polls each frame until the window fade has finished, so the following scale tweens start
        // only after the window is fully visible.
        while (!t.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        HOTween.To(
            relief.transform,
            0.3f,
            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
                .Ease(EaseType.EaseInOutCubic)
        );
        HOTween.To(
            rankNumber.transform,
            0.3f,
            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
                .Ease(EaseType.EaseInOutCubic)
        );
        yield return new WaitForSeconds(0.4f);
        // The jump loop keeps running after the callback, repeating every 0.5 s plus its own
        // stagger time.
        text.Play(0.5f);


        if (_callback != null)
        {
            _callback();
        }
    }

    protected override void Preformat()
    {
        // Restores the avatar's wrap modes before the base reset, undoing the Loop mode set in
        // Setup and CoPlayAnimation.
        Release();
        base.Preformat();
    }

    private void Release()
    {
        if (_playerAvatar != null)
        {
            _playerAvatar.RestoreWrapModes();
        }
    }
}
