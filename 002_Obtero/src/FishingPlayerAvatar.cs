/*
 * Runs the player's side of a fishing round as a chain of coroutines. Fish casts the bobber and
 * then plays the bite. Ranks A and B first tween the avatar aside, fire the change callback for
 * the chance-time screen and build up with a shake, while every other rank goes straight to
 * landing. The chance-time methods pass results to the S-rank fish display, and the boss methods
 * reuse the same avatar clips against the boss object. _fishStatus records the phase so Attack can
 * interrupt only the bite and build-up. _currentFishPoint names where the line ends, and
 * LateUpdate reads it every frame to stretch whichever line is shown. SetUp must run before Fish,
 * since it caches the player fish and the default avatar placement that Reset restores.
 */
using System.Collections;
using UnityEngine;
using Obtero.Models.Data;
using Holoville.HOTween;

/// <summary>
/// Player-side fishing avatar: drives the cast, hook and landing sequence, the chance-time screen
/// for high ranks and the boss battle, and keeps the fishing line stretched between pole tip and
/// current target.
/// </summary>
// It carried its legacy Animation, as the scene file held it.
[RequireComponent(typeof(Animation))]
public class FishingPlayerAvatar : FishingAvatar
{
    /// <summary>
    /// Straight line, shown from the cast until the bite swaps it out, and again during the boss
    /// entrance; while it is active LateUpdate stretches it from the pole tip to _currentFishPoint.
    /// </summary>
    [SerializeField]
    protected UIWidgetStretcher _lineStraight;
    /// <summary>
    /// Bent line, shown from the landing onward; CoHit turns it on one frame before turning the
    /// straight line off, so the swap leaves no frame without a line.
    /// </summary>
    [SerializeField]
    protected UIWidgetStretcher _lineCurve;
    [SerializeField]
    private FishingFishRankS _fishRankS;

    [SerializeField]
    private Animation _animation;

    [SerializeField]
    private FishingBossBattle _boss;

    [SerializeField]
    private MotionObject _explanation;

    [SerializeField]
    private Transform _silent;

    /// <summary>
    /// Catch phases. Attack acts only in Hit, HitLoop and FishBefore, and CoAttack uses the phase
    /// to pick which loop to return to.
    /// </summary>
    public enum FishingStatus
    {
        Idle,
        Throw,
        Hit,
        HitLoop,
        FishBefore,
        FishBeforeWait,
        Fish,
        Attack,
    }
    /// <summary>
    /// Fixed local placements for the avatar container: the A spot is the tween target of the A/B
    /// build-up, the S spot is used by chance time, and the boss spot by WaitBoss.
    /// </summary>
    private readonly Vector3 _avatarARankPosition = new Vector3(-207f, 69f, 0f);
    private readonly Vector3 _avatarARankScale = new Vector3(0.75f, 0.75f, 1f);
    private readonly Vector3 _avatarSRankPosition = new Vector3(173f, 116f, 0f);
    private readonly Vector3 _avatarSRankScale = new Vector3(0.5f, 0.5f, 1f);
    private readonly Vector3 _avatarBossPosition = new Vector3(154f, -376f, 0f);
    private readonly Vector3 _avatarBossScale = new Vector3(0.75f, 0.75f, 1f);

    /// <summary>
    /// Captured in SetUp after the costume is applied; Reset(true) puts the container back here
    /// after the tweens have moved it.
    /// </summary>
    private Vector3 _defaultAvatarPosition;
    private Vector3 _defaultAvatarScale;
    private MotionObject _avatarMotion;

    /// <summary>
    /// Holds the latest container tween so CoHit can poll its isComplete flag.
    /// </summary>
    private Tweener _avatarTweener;

    private FishingPlayerFish _playerFish;

    private FishingStatus _fishStatus;

    /// <summary>
    /// Set only as the last step of CoStartBoss and cleared by Reset; CoFishBoss waits on it so the
    /// boss landing never starts before the entrance has finished.
    /// </summary>
    private bool _isStartedBoss;

    /// <summary>
    /// Adds the shake component and hides both lines before the base Awake runs, then caches that
    /// same component for the build-up shake.
    /// </summary>
    public override void Awake()
    {
        // The player's own fish and the avatar container's MotionObject, as the scene file pointed and held them.
        _fish = MiniGameController.Own<FishingPlayerFish>(_fish, transform);
        _avatarContainer.gameObject.AddComponent<MotionObject>();
        // The lines hidden until a cast shows one, as the prefab held them.
        _lineStraight.gameObject.SetActive(false);
        _lineCurve.gameObject.SetActive(false);

        base.Awake();

        //アバターを揺らす用
        _avatarMotion = _avatarContainer.gameObject.GetComponent<MotionObject>();

    }

    public void SetUp(PlayerLargeData player, FishingAvatarPosition avatarPosition, FishingController fishingController)
    {

        // A null player returns before anything is set up, leaving the boss, the S-rank display
        // and the default placement unset.
        if (player == null)
        {
            Debug.LogError("player is null");
            return;
        }

        base.SetUp(avatarPosition, fishingController);

        // Raises the pole's depth by one above what base SetUp left it at; each call to SetUp
        // raises it again.
        _pole.depth++;

        // Null if the assigned fish is not a player fish; Reset checks for that before touching
        // it.
        _playerFish = _fish as FishingPlayerFish;
        _boss.Setup(fishingController);
        _fishRankS.Setup(avatarPosition, fishingController);

        //アバターの着せ替え
        PlayerAvatarAnimationData costumeData = PlayerAvatarAnimationData.Create(player, PlayerAvatarAnimationData.CostumeType.Normal);
        UpdatePlayerAvatarAnimationData(costumeData);

        //アバターの位置を記憶
        _defaultAvatarPosition = _avatarContainer.transform.localPosition;
        _defaultAvatarScale = _avatarContainer.transform.localScale;

        //アイドル
        Idle(true, true);

        _fishStatus = FishingStatus.Idle;


    }

    public override void Fish(UserFishingLargeData userFishing, OnChangeDelengate onChange, OnCompleteDelegate onComplete)
    {

        base.Fish(userFishing, onChange, onComplete);

        // Cast and bite run back to back on one coroutine; CoHit starts only after the bobber's
        // throw clip has finished.
        StartCoroutine(CoFish(userFishing));

    }

    private IEnumerator CoFish(UserFishingLargeData userFishing)
    {
        yield return StartCoroutine(CoThrow());
        yield return StartCoroutine(CoHit(userFishing));
    }

    /// <summary>
    /// The pole object is hidden because the throw clip animates it. After 0.2 s the line target
    /// switches to the bobber and the straight line appears, then the bobber's throw coroutine is
    /// awaited.
    /// </summary>
    private IEnumerator CoThrow()
    {

        //竿はアニメーションで操作　 
        _pole.gameObject.SetActive(false);

        //投げる
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingThrow);
        _fishStatus = FishingStatus.Throw;

        //浮きを投げるため少しまたせる
        yield return new WaitForSeconds(0.2f);

        //糸の先を更新
        _currentFishPoint = _playerFish.bobbertTransform;

        //糸を表示
        _lineStraight.gameObject.SetActive(true);
        _playerAvatarAnimation.AttachObjectToBonePosition(_poleStraightPosition, _polePoint.gameObject);

        yield return _playerFish.Throw(); //浮きを投げて着水させる

    }

    private IEnumerator CoHit(UserFishingLargeData userFishing)
    {

        string currentAnimationName = null;
        // Ranks C and D use the low clip and every other rank, A, B and S included, uses the high
        // one; the A/B branch below plays this name with Fish appended.
        switch (userFishing.fishData.rank)
        {
            case FishLargeData.Rank.C:
            case FishLargeData.Rank.D:
                currentAnimationName = "FishingRankLow";
                break;
            default:
                currentAnimationName = "FishingRankHigh";
                break;
        }

        //反応
        _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.FrontLeft;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingHit);
        _animation.Play(currentAnimationName);
        _playerAvatarAnimation.AttachObjectToBonePosition(_poleCurvePosition, _polePoint.gameObject);

        //浮きを下げる
        _playerFish.Hit();
        _fishStatus = FishingStatus.Hit;
        yield return new WaitForSeconds(1f);

        //A・Bランクはタメがありチャンスタイム画面へ
        if (userFishing.fishData.rank == FishLargeData.Rank.A || userFishing.fishData.rank == FishLargeData.Rank.B)
        {

            _animation.Play(currentAnimationName + "Fish");

            //アバターの位置をチャンスタイム用に移動
            _avatarTweener = HOTween.To(_avatarContainer, 0.8f, new TweenParms().Prop("localPosition", _avatarARankPosition).Prop("localScale", _avatarARankScale).Ease(EaseType.EaseOutCubic));

            //タメ モーションループ開始
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingHitLoop);
            _fishStatus = FishingStatus.HitLoop;

            //チャンスタイム画面に
            if (_onChange != null) _onChange();
            yield return new WaitForSeconds(0.1f);
            _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;

            // Polls every frame until the move to the A spot has finished, and only then starts
            // the pre-landing clip.
            while (!_avatarTweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }

            //タメ終了 反応を開始
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFishBefore);
            _fishStatus = FishingStatus.FishBefore;

            //アバターを振動・効果音で盛り上げる
            _avatarMotion.Setup();
            // The shake lasts until the clip on _animation ends; the phase then becomes
            // FishBeforeWait, which closes the window for Attack.
            _avatarMotion.ShakeLoop(5, 0.01f);

            while (_animation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            _fishStatus = FishingStatus.FishBeforeWait;
            _avatarMotion.ShakeStop();
            yield return new WaitForSeconds(0.3f);

            //大きな魚はカメラを振動
            Beltelio.Singleton<CameraManager>.Instance.Shake(40f);

        }
        else
        {

            //タメ モーションループ開始
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingHitLoop);
            // The low path goes from HitLoop straight to FishBeforeWait and never passes
            // FishBefore, so Attack is accepted here only during Hit and HitLoop.
            _fishStatus = FishingStatus.HitLoop;

            //アニメーションが終わるまで待つ
            while (_animation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            //タメ終了 反応を開始
            _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFishBefore);
            _fishStatus = FishingStatus.FishBeforeWait;

            yield return new WaitForSeconds(0.3f);

        }

        //待機終了 反応開始
        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _lineCurve.gameObject.SetActive(true);

        yield return new WaitForEndOfFrame();
        _lineStraight.gameObject.SetActive(false);


        //魚を釣るモーション開始
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFish);
        _fishStatus = FishingStatus.Fish;

        //糸を表示
        _playerAvatarAnimation.AttachObjectToBonePosition(_poleStraightPosition, _polePoint.gameObject);

        //魚を露出
        _playerFish.Fished(userFishing.fishData);

        // From here on the line ends at the fish instead of the bobber.
        _currentFishPoint = _playerFish.fishTransform;

        yield return new WaitForSeconds(1.2f);

        // _onComplete fires 1.2 s after the fish is shown.
        if (_onComplete != null) _onComplete();

    }
    public void Attack()
    {

        // Outside the three accepted phases a press does nothing. A repeat press stops the running
        // CoAttack by name and starts it fresh; this works because it was started by name.
        switch (_fishStatus)
        {
            case FishingStatus.Hit:
            case FishingStatus.HitLoop:
            case FishingStatus.FishBefore:
                StopCoroutine("CoAttack");
                StartCoroutine("CoAttack");
                break;
        }


    }

    /// <summary>
    /// After the attack clip ends, the avatar returns to the loop matching the phase at that
    /// moment: bite phases go to HitLoop, build-up phases to the FishBefore wait. If CoHit has
    /// moved on to Fish in the meantime, neither case matches and the animation is left alone.
    /// </summary>
    private IEnumerator CoAttack()
    {

        //釣り攻撃アニメーション
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingAttack);
        _playerAvatarAnimation.AttachObjectToBonePosition(_poleCurvePosition, _polePoint.gameObject);
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GamePitcherThrow, 0);

        while (_playerAvatarAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        switch (_fishStatus)
        {
            case FishingStatus.Hit:
            case FishingStatus.HitLoop:

                //タメ待機アニメーション開始
                _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingHitLoop);
                _fishStatus = FishingStatus.HitLoop;

                break;
            case FishingStatus.FishBefore:
            case FishingStatus.FishBeforeWait:

                //魚待機アニメーション開始
                _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFishBefore);
                _fishStatus = FishingStatus.FishBeforeWait;

                break;
        }
    }

    public void ChanceTime(OnCompleteDelegate onComplete = null)
    {

        // Replaces _onComplete with the given callback, which runs once the S-rank display's
        // bounce is done, 0.3 s after the fish is forced onto its chance-time zoom; the avatar's
        // 0.6 s move to the S spot is not awaited.
        _onComplete = onComplete;

        StartCoroutine(CoChanceTime());

    }

    private IEnumerator CoChanceTime()
    {

        _avatarTweener = HOTween.To(_avatarContainer, 0.6f, new TweenParms().Prop("localPosition", _avatarSRankPosition).Prop("localScale", _avatarSRankScale).Ease(EaseType.EaseOutCubic));
        _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.FrontLeft;

        //必ず魚にヒットさせる
        _playerFish.ChanceTime();

        yield return new WaitForSeconds(0.3f);

        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FishingFished, 0);

        //魚影表示
        _fishRankS.Bounce(() =>
        {
            if (_onComplete != null) _onComplete();
        });

    }

    /// <summary>
    /// Calls the callback straight away with no animation.
    /// </summary>
    public void ChanceTimeWait(OnCompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;
        if (_onComplete != null) _onComplete();
    }

    /// <summary>
    /// Opens the S-rank display. Inside the open callback it starts a successful eat and hides the
    /// player fish at once, and the given callback runs when the eat finishes.
    /// </summary>
    public void ChanceTimeSuccses(OnCompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;
        _fishRankS.Open(() =>
        {
            _fishRankS.Eat(true, () =>
            {
                if (_onComplete != null) _onComplete();
            });
            _playerFish.InvisibleFish();
        });

    }

    /// <summary>
    /// Same as the success path, but with a failed eat while the player fish plays its escape.
    /// </summary>
    public void ChanceTimeFail(OnCompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;
        _fishRankS.Open(() =>
        {
            _fishRankS.Eat(false, () =>
            {
                if (_onComplete != null) _onComplete();
            });
            _playerFish.Escape();
        });

    }

    /// <summary>
    /// Skips Open and goes straight to a failed eat.
    /// </summary>
    public void ChanceTimeTimeup(OnCompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;
        _fishRankS.Eat(false, () =>
        {
            if (_onComplete != null) _onComplete();
        });

    }

    public void ExplanationShow()
    {

        // Plays the explanation clip on this object's own legacy Animation.
        GetComponent<Animation>().Play("FishingExplanationAvatar");

    }

    /// <summary>
    /// Shows the explanation object and shakes it; ExplanationHide stops it before hiding it.
    /// </summary>
    public void ExplanationShowAnimation()
    {
        _explanation.gameObject.SetActive(true);
        _explanation.Setup();
        _explanation.Shake(20f);
    }

    public void ExplanationHide()
    {

        _explanation.Stop();
        _explanation.gameObject.SetActive(false);

    }

    public void SilentShow()
    {
        _silent.gameObject.SetActive(true);
    }

    public void SilentHide()
    {
        _silent.gameObject.SetActive(false);
    }

    public void StartBoss(OnCompleteDelegate onComplete)
    {

        // CoStartBoss turns the avatar back-left, points the line at the boss, plays the pull
        // clips and shows the boss at size 800. It waits for the boss's entrance, then idles both.
        // The callback fires just before _isStartedBoss is set, in the same frame.
        _onComplete = onComplete;

        StartCoroutine(CoStartBoss());

    }
    private IEnumerator CoStartBoss()
    {

        _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.BackLeft;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingStand);
        yield return new WaitForSeconds(0.3f);

        _currentFishPoint = _boss.fishTransform;

        _pole.gameObject.SetActive(false);
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFishBefore);
        while (_playerAvatarAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.1f);

        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFish);
        yield return new WaitForSeconds(0.1f);

        //糸を表示
        _lineStraight.gameObject.SetActive(true);
        _playerAvatarAnimation.AttachObjectToBonePosition(_poleStraightPosition, _polePoint.gameObject);

        //魚を表示
        _boss.gameObject.SetActive(true);
        _boss.SetSize(800f);

        yield return _boss.Show(true);

        Idle(false,true);
        // Leaves one frame between the avatar's idle and the boss's idle.
        yield return new WaitForEndOfFrame();//がんばる

        _boss.Idle();

        if (_onComplete != null) _onComplete();

        _isStartedBoss = true;
    }

    public void WaitBoss()
    {
        // Snaps to the boss spot with no tween.
        _avatarContainer.localPosition = _avatarBossPosition;
        _avatarContainer.localScale = _avatarBossScale;
        _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.BackLeft;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingStand);
    }

    public void AttackBoss(int dice = 6)
    {
        // dice defaults to 6 and is passed unchanged to the boss's Damage; the avatar returns to
        // idle only after that coroutine ends.
        StartCoroutine(CoAttackBoss(dice));
    }

    private IEnumerator CoAttackBoss(int dice)
    {
        _pole.gameObject.SetActive(false);
        _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.BackLeft;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFishBefore);
        while (_playerAvatarAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingAttack);

        yield return _boss.Damage(dice);

        Idle(false,true);
        yield return new WaitForEndOfFrame();//がんばる

        _boss.Idle();
    }

    public float FishBoss(OnCompleteDelegate onReady, OnCompleteDelegate onComplete)
    {
        // Returns the boss's fishedUpDuration at once, while the coroutine waits for the entrance,
        // plays the over-action clip and then calls onReady. A camera shake loops for the whole of
        // the boss's Fish coroutine and is stopped before onComplete.
        StartCoroutine(CoFishBoss(onReady, onComplete));

        return _boss.fishedUpDuration;
    }

    private IEnumerator CoFishBoss(OnCompleteDelegate onReady, OnCompleteDelegate onComplete)
    {

        while (!_isStartedBoss)
        {
            yield return new WaitForEndOfFrame();
        }

        _playerAvatarAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.FishingFishOverAction);

        while (_playerAvatarAnimation.isPlaying) yield return new WaitForEndOfFrame();
        if (onReady != null) onReady();

        Beltelio.Singleton<CameraManager>.Instance.ShakeLoop(20f, 0.01f);

        yield return _boss.Fish();

        Beltelio.Singleton<CameraManager>.Instance.ShakeStop();
        if (onComplete != null) onComplete();
    }

    /// <summary>
    /// Runs after animation each frame so the line follows the animated pole tip; every path that
    /// shows a line sets _currentFishPoint before it.
    /// </summary>
    protected void LateUpdate()
    {

        if (_lineStraight.gameObject.activeSelf)
        {
            _lineStraight.StretchHeight(_polePoint.position, _currentFishPoint.position, true);
        }

        if (_lineCurve.gameObject.activeSelf)
        {
            _lineCurve.StretchHeight(_polePoint.position, _currentFishPoint.position, true);
        }
    }

    public override void Reset()
    {
        // The parameterless Reset always restores the default placement.
        Reset(true);
    }

    /// <summary>
    /// Clears the fish, the boss and the S-rank display, hides both lines, puts the pole back on
    /// the straight bone, and clears the phase and boss flag; resetPosition also restores the
    /// placement captured in SetUp.
    /// </summary>
    public void Reset(bool resetPosition)
    {

        // _playerFish stays null until SetUp has run.
        if (_playerFish != null)
        {
            _playerFish.InvisibleFish();
            _playerFish.Reset();
            // Runs after the fish's own Reset, so the throw point overrides the default local spot
            // that Reset sets.
            _playerFish.transform.position = avatarPosition.throwPoint.position;
        }

        _boss.Reset();

        _fishRankS.Reset();

        _lineCurve.gameObject.SetActive(false);
        _lineStraight.gameObject.SetActive(false);

        if (_playerAvatarAnimation != null)
        {
            _playerAvatarAnimation.AttachObjectToBonePosition(_poleStraightPosition, _polePoint.gameObject);
        }

        if (resetPosition)
        {
            _avatarContainer.localPosition = _defaultAvatarPosition;
            _avatarContainer.localScale = _defaultAvatarScale;
            Idle(true, true);
        }
        else
        {
            Idle(true, false);
        }

        _isStartedBoss = false;

        _fishStatus = FishingStatus.Idle;

    }




}
