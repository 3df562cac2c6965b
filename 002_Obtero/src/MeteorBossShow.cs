/*
 * Stages a cut-in in which the player's avatar is startled and runs back and forth, then the view
 * climbs through clouds to a boss that falls into place, or ends early in a silent animation. A
 * caller hands over the boss with SetupBoss, then runs Play, which drives CoPlay and its helper
 * coroutines; DropBoss later slides the layers back, and Reset restores the start layout for the
 * next run. The _sky, _directRoot, _bgRoot and _gameRoot positions are tweened together, so each
 * step assumes the positions the previous step or Reset left. The avatar is borrowed from its
 * original parent and returned by Format at the end of CoSilent.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// Overrides the base Awake, Init and Reset hooks.
/// </summary>
public class MeteorBossShow : MeteorEffectBase {
    /// <summary>
    /// _bgRoot and _gameRoot move down to y -1136 while _sky and _directRoot come to zero, so the
    /// two sets trade places; DropBoss and Reset move them back.
    /// </summary>
    [SerializeField]
    private GameObject _bgRoot = null;
    [SerializeField]
    private GameObject _gameRoot = null;
    [SerializeField]
    private GameObject _directRoot = null;
    [SerializeField]
    private GameObject _bossRoot = null;
    /// <summary>
    /// Order matters: the last entry is the large cloud that crosses alone, and every earlier entry
    /// is a small cloud launched in sequence.
    /// </summary>
    [SerializeField]
    private Cloud[] _clouds = null;
    /// <summary>
    /// The sky's y goes from 1136 (after Reset) to 0, then -1136, and on the special path to -2272
    /// and -3408; CoFallBoss tweens it back to 0.
    /// </summary>
    [SerializeField]
    private Transform _sky = null;
    [SerializeField]
    private Transform _space = null;
    [SerializeField]
    private ParticleSystem _upperEffect = null;
    [SerializeField]
    private ParticleSystem _upperSpecialEffect = null;
    [SerializeField]
    private ParticleSystem _downnerEffect = null;
    [SerializeField]
    private Boss _bossNormal = null;
    [SerializeField]
    private Boss _bossSpecial = null;
    /// <summary>
    /// Used only on the special path; its two sprites take their atlas from SetupBoss.
    /// </summary>
    [SerializeField]
    private Space _spaceBoss = null;
    [SerializeField]
    public Avatar avatar = null;
    [SerializeField]
    private Onomatope _onomatope = null;
    [SerializeField]
    private ColorObject _skyColor = null;
    [SerializeField]
    private ColorObject _cloudColor = null;

    /// <summary>
    /// Set by SetupBoss; CoFallBoss and NormalizeBossScale call into it, so they need SetupBoss to
    /// have run first.
    /// </summary>
    private MeteorBoss _meteorBoss = null;
    /// <summary>
    /// Sprite names are built from this prefix plus "_front" or "_back".
    /// </summary>
    private readonly string _specialBossPrefix = "special_boss";

    /// <summary>
    /// Negated when the avatar starts facing BackLeft, so the run then goes to x -200 instead of
    /// 200.
    /// </summary>
    private readonly Vector3 _fearRunPosition = new Vector3(200f, 0f, 0f);

    public override void Awake() {
        base.Awake();
        // as the prefab filled: the avatar's container carried its explanation clip, and the cloud the camera rises through
        if (avatar.moveContainer.GetComponent<Animation>() == null) avatar.moveContainer.gameObject.AddComponent<Animation>();
        // With at least one cloud, CoRiseCloud and CoFallBoss can index _clouds[Length - 1]
        // without going out of range.
        if (_clouds.Length == 0) _clouds = new[] { new Cloud { size = 1f, time = 0.6f, instance = NGUITools.AddChild<UIWidget>(gameObject).transform } };
    }

    /// <summary>
    /// Keeps the boss layer hidden until CoPlay or CoFailureAnimation switches it on.
    /// </summary>
    public override void Init() {
        base.Init();
        _directRoot.SetActive(false);
    }

    /// <summary>
    /// Any type other than Normal is placed under the special holder. Zero position and unit scale
    /// put the boss at the holder's origin, whatever transform it had before.
    /// </summary>
    public void SetupBoss(MeteorBoss boss, MeteorBossData.BossType bossType, UIAtlas bossAtlas) {
        if (bossType == MeteorBossData.BossType.Normal) {
            boss.transform.parent = _bossNormal.motion.transform;
        } else {
            boss.transform.parent = _bossSpecial.motion.transform;
        }
        boss.transform.localPosition = Vector3.zero;
        boss.transform.localScale = Vector3.one;

        _spaceBoss.sprite.atlas = bossAtlas;
        _spaceBoss.shadow.atlas = bossAtlas;
        _meteorBoss = boss;
    }

    /// <summary>
    /// The returned Coroutine lets the caller yield until every ending has finished, including the
    /// silent ones.
    /// </summary>
    public Coroutine Play(PlayerAvatarAnimation player, Result result, MeteorBossData.BossType bossType) {
        return StartCoroutine(CoPlay(player, result, bossType));
    }

    /// <summary>
    /// There are three endings. A Normal boss with Fail goes straight to CoSilent. If the skip
    /// function is enabled, any non-Success result ends in CoFailureAnimation after the fear run.
    /// Otherwise the view climbs, and then either the normal boss falls or the special sequence
    /// plays.
    /// </summary>
    private IEnumerator CoPlay(PlayerAvatarAnimation player, Result result, MeteorBossData.BossType bossType) {
        _sky.gameObject.SetActive(true);

        avatar.Setup(player);
        avatar.player.Play(PlayerAvatarAnimation.AnimationName.Stand);
        // This relies on the Animation component that Awake adds to moveContainer when it is
        // missing.
        avatar.moveContainer.GetComponent<Animation>().Play("AvatarExplantion");
        avatar.explanation.gameObject.SetActive(true);
        avatar.explanation.alpha = 1f;
        avatar.explanation.Setup();
        avatar.explanation.Shake(20f, null, 0.1f);

        yield return new WaitForSeconds(0.2f);

        // The fade runs 0.3 s inside the following 1.0 s wait, and the label is switched off in
        // its completion callback.
        avatar.explanation.ChangeAlpha(0f, 0.3f, () => {
            avatar.explanation.gameObject.SetActive(false);
        }, Holoville.HOTween.EaseType.Linear);

        yield return new WaitForSeconds(1.0f);

        // Example: Fail with Normal takes CoSilent; None with Normal, or Fail with a special type,
        // goes on to the fear run.
        if (result == Result.Fail && bossType == MeteorBossData.BossType.Normal) {
            yield return StartCoroutine(CoSilent());
        } else {
            CameraManager.Instance.ShakeLoop(10.0f, 0.01f);
            _onomatope.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            Vector3 targetPosition;
            if (avatar.initDirection == BaseAvatarAnimation.Direction.BackLeft) {
                targetPosition = -_fearRunPosition;
            } else {
                targetPosition = _fearRunPosition;
            }
            // Move turns the avatar and its sweat toward each target, so the out, back, out, back
            // legs read as a frantic run. Each leg waits for its tween except the last one, which
            // overlaps the 0.2 s wait.
            var tweener = avatar.Move(targetPosition, 0.3f);
            while (!tweener.isComplete) {
                yield return new WaitForEndOfFrame();
            }

            tweener = avatar.Move(Vector3.zero, 0.5f);
            while (!tweener.isComplete) {
                yield return new WaitForEndOfFrame();
            }

            tweener = avatar.Move(targetPosition, 0.5f);
            while (!tweener.isComplete) {
                yield return new WaitForEndOfFrame();
            }

            tweener = avatar.Move(Vector3.zero, 0.5f);

            yield return new WaitForSeconds(0.2f);

            _onomatope.gameObject.SetActive(false);
            CameraManager.Instance.ShakeStop();

            // Result.None also counts as non-Success here, so it takes this shortcut too when the
            // function is enabled.
            if ((result != Result.Success) &&
                 ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Event_Meteor_Skip_Movie_When_Boss_Lot_Fail)) {
                yield return StartCoroutine(CoFailureAnimation());
                yield break;
            }

            _directRoot.SetActive(true);
            // These four 0.3 s tweens swap the layers: _directRoot and _sky move to the origin
            // while _bgRoot and _gameRoot move down to y -1136.
            var dirRootTweener = HOTween.To(_directRoot.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
            var skyTweener = HOTween.To(_sky, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCubic));
            var bgRootTweener = HOTween.To(_bgRoot.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, -1136f, 0)).Ease(EaseType.EaseOutCubic));
            var gameRootTweener = HOTween.To(_gameRoot.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, -1136f, 0)).Ease(EaseType.EaseOutCubic));

            SoundManager.Instance.PlaySE(SeId.Fly);

            yield return null;

            // Polled at each frame end until every one of the four tweens reports complete.
            while (
                   !dirRootTweener.isComplete ||
                   !skyTweener.isComplete ||
                   !bgRootTweener.isComplete ||
                   !gameRootTweener.isComplete
                ) {
                yield return new WaitForEndOfFrame();
            }
            // Puts the avatar back to its recorded starting direction and Stand pose, since the
            // fear run left it facing sideways.
            InitAvatarSettings();

            _upperEffect.gameObject.SetActive(true);
            _upperEffect.Play();

            yield return new WaitForSeconds(0.3f);

            // Returns once the large cloud has crossed and all clouds are hidden again.
            yield return StartCoroutine(CoRiseCloud());

            // The sky moves down one 1136 step as the view passes it.
            tweener = HOTween.To(_sky, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, -1136f, 0f)).Ease(EaseType.EaseOutCubic));
            _upperEffect.Stop();

            while (!tweener.isComplete) {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.4f);

            // On the normal path the boss falls right after the climb.
            if (bossType == MeteorBossData.BossType.Normal) {
                _bossNormal.gameObject.SetActive(true);
                _bossNormal.animation.Play();
                yield return StartCoroutine(CoFallBoss(_bossNormal));
            } else {
                // These tweens to -2272 and later -3408 are not awaited; the fixed waits of 0.5 s
                // and 0.9 s outlast their 0.3 s and 0.6 s durations.
                HOTween.To(_sky, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, -2272f, 0f)).Ease(EaseType.EaseInOutSine));
                // The space layer starts at x -400, slides to 0 while the front sprite shows, then
                // to 400 with the back sprite, so the boss crosses from left to right.
                _space.localPosition = new Vector3(-400f, _space.localPosition.y, _space.localPosition.z);

                _upperSpecialEffect.gameObject.SetActive(true);
                _upperSpecialEffect.Play();
                _upperEffect.Play();
                SoundManager.Instance.PlaySE(SeId.Fly);
                yield return new WaitForSeconds(0.5f);

                _upperSpecialEffect.Stop();
                _upperEffect.Stop();

                HOTween.To(_sky, 0.6f, new TweenParms().Prop("localPosition", new Vector3(0f, -3408f, 0f)).Ease(EaseType.EaseOutCubic));

                yield return new WaitForSeconds(0.9f);

                CameraManager.Instance.ShakeLoop(10.0f, 0.01f);

                _spaceBoss.gameObject.SetActive(true);
                _spaceBoss.sprite.spriteName = _specialBossPrefix + "_front";
                _spaceBoss.shadow.spriteName = _specialBossPrefix + "_front";

                // Resizes each sprite to its new frame's native size; this is repeated after each
                // name change.
                _spaceBoss.sprite.MakePixelPerfect();
                _spaceBoss.shadow.MakePixelPerfect();

                _spaceBoss.animation.Play("SpaceBossShow");
                HOTween.To(_space, 1f, new TweenParms().Prop("localPosition", new Vector3(0f, _space.localPosition.y, _space.localPosition.z)).Ease(EaseType.Linear));

                // Waits for the whole clip, which outlasts neither nor depends on the 1 s slide
                // tween.
                while (_spaceBoss.animation.isPlaying) {
                    yield return new WaitForEndOfFrame();
                }

                yield return new WaitForSeconds(0.3f);

                HOTween.To(_space, 1f, new TweenParms().Prop("localPosition", new Vector3(400f, _space.localPosition.y, _space.localPosition.z)).Ease(EaseType.Linear));

                _spaceBoss.sprite.spriteName = _specialBossPrefix + "_back";
                _spaceBoss.shadow.spriteName = _specialBossPrefix + "_back";

                _spaceBoss.sprite.MakePixelPerfect();
                _spaceBoss.shadow.MakePixelPerfect();

                if (result == Result.Success) {
                    _spaceBoss.animation.Play("SpaceBossSuccess");
                    while (_spaceBoss.animation.isPlaying) {
                        yield return new WaitForEndOfFrame();
                    }

                    CameraManager.Instance.ShakeStop();
                    _spaceBoss.gameObject.SetActive(false);
                    // The sky jumps to -2200 and eases to -1136, the same level the normal path
                    // reaches before its fall.
                    _sky.localPosition = new Vector3(0f, -2200f, 0f);
                    tweener = HOTween.To(_sky, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, -1136f, 0f)).Ease(EaseType.EaseInCubic));

                    while (!tweener.isComplete) {
                        yield return new WaitForEndOfFrame();
                    }

                    _bossSpecial.gameObject.SetActive(true);
                    _bossSpecial.animation.Play();

                    yield return StartCoroutine(CoFallBoss(_bossSpecial));
                } else {
                    _spaceBoss.animation.Play("SpaceBossFail");
                    // The shake stops 0.8 s into the fail clip, and the code then still waits for
                    // the clip to end.
                    yield return new WaitForSeconds(0.8f);
                    CameraManager.Instance.ShakeStop();
                    while (_spaceBoss.animation.isPlaying) {
                        yield return new WaitForEndOfFrame();
                    }
                    yield return new WaitForSeconds(0.1f);
                    // Hides all scene objects and puts the layers back before the silent ending
                    // plays over them.
                    Reset();
                    yield return StartCoroutine(CoSilent());
                }
            }
        }
    }

    /// <summary>
    /// Reverses the climb over the given time: _bossRoot drops to -1136, _directRoot and _sky rise
    /// to 1136, and the background and game roots return to zero.
    /// </summary>
    public Coroutine DropBoss(float time) {
        return StartCoroutine(CoDropBoss(time));
    }

    private IEnumerator CoDropBoss(float time) {
        var bossTweener = HOTween.To(_bossRoot.transform, time, new TweenParms().Prop("localPosition", new Vector3(0f, -1136f, 0)).Ease(EaseType.Linear));
        var dirRootTweener = HOTween.To(_directRoot.transform, time, new TweenParms().Prop("localPosition", new Vector3(0f, 1136f, 0)).Ease(EaseType.Linear));
        var skyTweener = HOTween.To(_sky, time, new TweenParms().Prop("localPosition", new Vector3(0f, 1136f, 0)).Ease(EaseType.Linear));
        var bgRootTweener = HOTween.To(_bgRoot.transform, time, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        var gameRootTweener = HOTween.To(_gameRoot.transform, time, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));

        yield return null;

        // Ends only when all five tweens report complete.
        while
            (
                !bossTweener.isComplete ||
                !dirRootTweener.isComplete ||
                !skyTweener.isComplete ||
                !bgRootTweener.isComplete ||
                !gameRootTweener.isComplete
            ) {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Resets both holders' animated transforms and then delegates to the MeteorBoss from
    /// SetupBoss.
    /// </summary>
    public void NormalizeBossScale() {
        _bossNormal.animation.transform.localPosition = Vector3.zero;
        _bossNormal.animation.transform.localScale = Vector3.one;

        _bossSpecial.animation.transform.localPosition = Vector3.zero;
        _bossSpecial.animation.transform.localScale = Vector3.one;
        _meteorBoss.NormalizeBossScale();
    }
    
    /// <summary>
    /// Every cloud except the last rises from y 600 to -800, with random gaps of 0.01 to 0.05 s;
    /// after 0.3 s the last cloud crosses from 1300 to -1300 and is awaited. Example: with 4
    /// clouds, indices 0 to 2 launch, then index 3 crosses. With a single cloud the loop is
    /// skipped.
    /// </summary>
    private IEnumerator CoRiseCloud() {
        int lastNum = _clouds.Length - 1;
        for (int i = 0; i < lastNum; i++) {
            Cloud cloud = _clouds[i];
            cloud.instance.gameObject.SetActive(true);
            cloud.instance.localPosition = new Vector3(0f, 600f, 0);
            HOTween.To(cloud.instance, cloud.time, new TweenParms().Prop("localPosition", new Vector3(0f, -800f, 0)).Ease(EaseType.Linear));
            yield return new WaitForSeconds(Random.Range(0.01f, 0.05f));
        }

        yield return new WaitForSeconds(0.3f);

        Cloud lastCloud = _clouds[lastNum];
        lastCloud.instance.gameObject.SetActive(true);
        lastCloud.instance.localPosition = new Vector3(0f, 1300f, 0);
        var tweener = HOTween.To(lastCloud.instance, lastCloud.time, new TweenParms().Prop("localPosition", new Vector3(0f, -1300f, 0)).Ease(EaseType.Linear));

        while (!tweener.isComplete) {
            yield return new WaitForEndOfFrame();
        }

        // Hides every cloud once the last one has crossed.
        foreach (var cloud in _clouds) {
            cloud.instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same launch as the first half of CoRiseCloud but in the opposite direction, from -600 up to
    /// 800; the last cloud is handled by CoFallBoss.
    /// </summary>
    private IEnumerator CoFallCloud() {
        int lastNum = _clouds.Length - 1;
        for (int i = 0; i < lastNum; i++) {
            Cloud cloud = _clouds[i];
            cloud.instance.gameObject.SetActive(true);
            cloud.instance.localPosition = new Vector3(0f, -600f, 0);
            HOTween.To(cloud.instance, cloud.time, new TweenParms().Prop("localPosition", new Vector3(0f, 800f, 0)).Ease(EaseType.Linear));
            yield return new WaitForSeconds(Random.Range(0.01f, 0.05f));
        }
    }

    /// <summary>
    /// Sound, boss shake, the sky tween back to 0 and the downward effect all start together. After
    /// 0.6 s the small clouds start without being awaited, and the last cloud goes from -1300
    /// through 0 to 1300 in two legs of half its time each.
    /// </summary>
    private IEnumerator CoFallBoss(Boss boss) {
        SoundManager.Instance.PlayLoopSE(SeId.Fall, 0, 1f);
        boss.motion.ShakeLoop(20f, 0.01f);
        HOTween.To(_sky, 0.6f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseInCubic));
        _downnerEffect.gameObject.SetActive(true);
        _downnerEffect.Play();

        yield return new WaitForSeconds(0.6f);

        StartCoroutine(CoFallCloud());

        Cloud cloud = _clouds[_clouds.Length - 1];
        cloud.instance.gameObject.SetActive(true);
        cloud.instance.localPosition = new Vector3(0f, -1300f, 0);
        // Example: a cloud time of 0.6 gives two legs of 0.3 s.
        var tweener = HOTween.To(cloud.instance, cloud.time / 2f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0)).Ease(EaseType.Linear));

        while (!tweener.isComplete) {
            yield return new WaitForEndOfFrame();
        }

        tweener = HOTween.To(cloud.instance, cloud.time / 2f, new TweenParms().Prop("localPosition", new Vector3(0f, 1300f, 0)).Ease(EaseType.Linear));

        // Smoke starts as the cloud begins its second leg, which is not awaited; the coroutine
        // then waits on the boss clip alone.
        _meteorBoss.SmokeFall();

        while (boss.animation.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        // Shake, effect and looped sound all stop only after the boss clip has finished.
        boss.motion.ShakeStop();
        _downnerEffect.Stop();
        SoundManager.Instance.StopFadeLoopSE(0.3f);
    }

    /// <summary>
    /// Plays the silent clip picked from the avatar's starting direction, waits for it plus 0.6 s,
    /// hides it, and then returns the player avatar to its original parent and transform through
    /// Format.
    /// </summary>
    private IEnumerator CoSilent() {
        var silentAnimation = avatar.Silent();
        while (silentAnimation.isPlaying) {
            yield return null;
        }
        yield return new WaitForSeconds(0.6f);
        silentAnimation.gameObject.SetActive(false);
        avatar.Format();
    }

    /// <summary>
    /// Levels 1 and 2 share one color for both sky and cloud, while levels 3 to 4 and LevelMax use
    /// separate sky and cloud colors. Any other level leaves the colors unchanged.
    /// </summary>
    public void UpdateTeamFever(TeamEventFeverPointDetailData.Level level) {
        switch (level) {
            case TeamEventFeverPointDetailData.Level.Level1:
            case TeamEventFeverPointDetailData.Level.Level2:
                _skyColor.color = MeteorBackground.lowColor;
                _cloudColor.color = MeteorBackground.lowColor;
                break;
            case TeamEventFeverPointDetailData.Level.Level3:
            case TeamEventFeverPointDetailData.Level.Level4:
                _skyColor.color = MeteorBackground.skyMiddleColor;
                _cloudColor.color = MeteorBackground.cloudMiddleColor;
                break;
            case TeamEventFeverPointDetailData.Level.LevelMax:
                _skyColor.color = MeteorBackground.skyHighColor;
                _cloudColor.color = MeteorBackground.cloudHighColor;
                break;
        }
    }

    /// <summary>
    /// Reapplies each cloud's scale from its size, hides every effect and boss object, and puts
    /// _directRoot at -1136 and _sky at 1136, both hidden. These are the start points that CoPlay's
    /// tweens assume.
    /// </summary>
    public override void Reset() {
        for (int i = 0; i < _clouds.Length; i++) {
            var cloud = _clouds[i].instance;
            cloud.localScale = new Vector3(_clouds[i].size, _clouds[i].size, 1f);
            cloud.gameObject.SetActive(false);
        }

        _upperEffect.gameObject.SetActive(false);
        _downnerEffect.gameObject.SetActive(false);
        _upperSpecialEffect.gameObject.SetActive(false);

        _bossNormal.gameObject.SetActive(false);
        _bossSpecial.gameObject.SetActive(false);
        _spaceBoss.gameObject.SetActive(false);
        _bossRoot.transform.localPosition = Vector3.zero;
        _directRoot.SetActive(false);
        _directRoot.transform.localPosition = new Vector3(0f, -1136f, 0);
        _sky.gameObject.SetActive(false);
        _sky.localPosition = new Vector3(0f, 1136f, 0f);
        _bgRoot.SetActive(true);
        _bgRoot.transform.localPosition = Vector3.zero;
        _gameRoot.SetActive(true);
        _gameRoot.transform.localPosition = Vector3.zero;
        avatar.Reset();
    }
    /// <summary>
    /// Shortcut ending: shows _directRoot without the climb tweens, restores the avatar pose after
    /// 0.3 s, and after 1.3 s more resets the scene and plays the silent ending.
    /// </summary>
    private IEnumerator CoFailureAnimation() {
        _directRoot.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        InitAvatarSettings();
        
        yield return new WaitForSeconds(1.3f);

        Reset();
        yield return StartCoroutine(CoSilent());
    }
    /// <summary>
    /// Hides the avatar extras through Avatar.Reset, then turns the player to its recorded start
    /// direction in Stand.
    /// </summary>
    private void InitAvatarSettings() {
        avatar.Reset();
        avatar.player.direction = avatar.initDirection;
        avatar.player.Play(PlayerAvatarAnimation.AnimationName.Stand);
    }

    [System.Serializable]
    public class Cloud {
        public float size;
        public float time;
        public Transform instance;
    }

    [System.Serializable]
    private class Boss {
        public GameObject gameObject;
        public Animation animation;
        public MotionObject motion;
    }

    [System.Serializable]
    private class Space {
        public GameObject gameObject;
        public Animation animation;
        public UISprite sprite;
        public UISprite shadow;
    }

    [System.Serializable]
    public class Avatar {
        public Animation silentRight;
        public Animation silentLeft;
        public MotionObject explanation;
        public Transform moveContainer;
        public ParticleSystem sweatLeft;
        public ParticleSystem sweatRight;
        public UITexture targetWidget;
        [HideInInspector]
        public PlayerAvatarAnimation player = null;
        [HideInInspector]
        public BaseAvatarAnimation.Direction initDirection;

        /// <summary>
        /// These saved values are written only by Setup and read back only by Format.
        /// </summary>
        private Transform _initParent;
        private UIWidget _initDepth;
        private Vector3 _initPosition = Vector3.zero;
        private Vector3 _initScale = Vector3.zero;
        private Quaternion _initRotation = Quaternion.identity;

        public void Setup(PlayerAvatarAnimation playerAvatar) {
            this.player = playerAvatar;
            Transform avatarTransform = player.transform;

            _initPosition = player.transform.localPosition;
            _initScale = player.transform.localScale;
            _initRotation = player.transform.localRotation;
            _initParent = player.transform.parent;
            // The render target is swapped to this scene's widget here and restored in Format.
            _initDepth = player.renderQueueAdjuster.targetWidget;
            initDirection = player.direction;

            // Reparenting happens after the saves so that the saved values are the original ones.
            avatarTransform.parent = moveContainer;
            avatarTransform.localPosition = Vector3.zero;
            avatarTransform.localScale = Vector3.one;
            player.renderQueueAdjuster.targetWidget = targetWidget;
        }

        public void Format() {
            // Clears any offset that Move left on the container.
            moveContainer.localPosition = Vector3.zero;
            player.transform.parent = _initParent;
            player.transform.localPosition = _initPosition;
            player.transform.localScale = _initScale;
            player.transform.localRotation = _initRotation;
            player.renderQueueAdjuster.targetWidget = _initDepth;
            player.direction = initDirection;
            // With player cleared, a later Reset skips the direction restore.
            player = null;
        }

        /// <summary>
        /// The avatar faces right with the left sweat when the target x is greater than the
        /// container's current x; otherwise, including equal x, it faces left with the right sweat.
        /// Example: from 0 to 200 it faces FrontRight, and from 200 back to 0 it faces FrontLeft.
        /// The tween is returned so callers can poll isComplete.
        /// </summary>
        public Holoville.HOTween.Tweener Move(Vector3 position, float time) {
            if (moveContainer.localPosition.x < position.x) {
                player.direction = BaseAvatarAnimation.Direction.FrontRight;
                sweatLeft.gameObject.SetActive(true);
                sweatRight.gameObject.SetActive(false);
            } else {
                player.direction = BaseAvatarAnimation.Direction.FrontLeft;
                sweatLeft.gameObject.SetActive(false);
                sweatRight.gameObject.SetActive(true);
            }
            player.Play(PlayerAvatarAnimation.AnimationName.Fear);
            return Holoville.HOTween.HOTween.To(moveContainer, time, new Holoville.HOTween.TweenParms().Prop("localPosition", position).Ease(Holoville.HOTween.EaseType.EaseInOutSine));
        }

        /// <summary>
        /// silentLeft is used only for a BackLeft start direction; silentRight is used for every
        /// other direction.
        /// </summary>
        public Animation Silent() {
            player.direction = initDirection;
            player.Play(PlayerAvatarAnimation.AnimationName.Stand);
            Animation aniobj;
            if (initDirection == BaseAvatarAnimation.Direction.BackLeft) {
                aniobj = silentLeft;
            } else {
                aniobj = silentRight;
            }
            aniobj.gameObject.SetActive(true);
            return aniobj;
        }

        public void Reset() {
            // The null check lets this run before Setup or after Format.
            if (player != null) {
                player.direction = initDirection;
            }
            explanation.gameObject.SetActive(false);
            silentLeft.gameObject.SetActive(false);
            silentRight.gameObject.SetActive(false);
            sweatLeft.gameObject.SetActive(false);
            sweatRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// None is neither Success nor Fail: CoPlay treats it as a failure for the skip check and in
    /// the special ending, but not for the early Normal-Fail exit.
    /// </summary>
    public enum Result {
        None,
        Success,
        Fail,
    }
}
