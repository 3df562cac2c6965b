/*
 * Animates a boss built from sprite parts. Setup chooses a normal or special sprite-name prefix,
 * assigns atlases, resets effects and starts the idle loop. Idle runs an endless coroutine that
 * randomly plays eye or mouth motions. Hit, Break and Escape each stop the idle, eye, mouth and
 * hit coroutines before running their own sequence, so at most one of these sequences drives the
 * face. UpdateSprite builds every sprite name from the prefix, the state index in _currentIndex,
 * the part name and optional glow and variant suffixes. Break plays pooled explosions and scatters
 * drop parts, Escape tweens the rig upward, and screen shake runs only when Init found a
 * MeteorScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

using Obtero.Models.Data;

/// <summary>
/// ボス.
/// </summary>
public class MeteorBoss : BaseScript
{
    /// <summary>
    /// Each Setup assigns these parts' atlases, and each state change redraws them with
    /// _currentIndex and no variant suffix.
    /// </summary>
    [SerializeField] BossPart[] _parts = null; // 変動して行く部分（ボード回転時なども含める）
    /// <summary>
    /// Unlike the other parts, this one's sprite index comes from GetBrokenProgress, so its look
    /// follows the remaining life rather than the hit state.
    /// </summary>
    [SerializeField] BossPart _broken = null; // その他ボス部分
    [SerializeField] BossPart _pupil = null; // 目玉
    [SerializeField] BossPart _eye = null; // 目の形
    [SerializeField] BossPart _brow = null; // 眉
    [SerializeField] BossPart _mouth = null; // 口
    [SerializeField] BossPart _body = null; // 脂肪 
    [SerializeField] MotionObject _motion = null; // モーション用のルート
    [SerializeField] MeteorEffectExplosion _explositonPrefab = null; // 爆発エフェクトのプレハブ
    [SerializeField] MeteorEffectParticle _smoke = null; // 煙
    [SerializeField] BrokenDropPart[] _brokenDrops = null; // バラバラになるドロップパーツの一つ一つ
    [SerializeField] ParticleSystem _specialParticleIdle;
    [SerializeField] ParticleSystem _specialParticleHit;
    [SerializeField] ColorObject _lineSpeedEffect;
    [SerializeField] Transform _explosionRoot = null; // explodeのrootのTransform
    [SerializeField] Animation _circle; // explode
    [SerializeField] ColorObject _brokenCircle; // break
    [SerializeField] Animation _brokenShockEffect; // break
    [SerializeField] MeteorEffectSmokeCigarette _smokeCigarette;
    [SerializeField] SpriteAnimationObject _smokeFall;

    /// <summary>
    /// Created on the first Setup and reused by later Setups. Each CoExplosion pass replays every
    /// member.
    /// </summary>
    List<MeteorEffectExplosion> _explositons; // 爆発エフェクトを行うアニメーションしているもの

    /// <summary>
    /// Number of damage stages. GetBrokenProgress maps the remaining life onto 1 through this
    /// value.
    /// </summary>
    readonly int _brokenProgressMax = 3;
    /// <summary>
    /// Pool size. CoExplosion waits 0.2 s per member, so one pass lasts about 5 × 0.2 = 1 s.
    /// </summary>
    readonly int _explosionMax = 5;
    /// <summary>
    /// Half-extents of the random placement: drop parts land at x in [-150, 150] and y in [-100,
    /// 100].
    /// </summary>
    readonly Vector2 _brokenDropArea = new Vector2(150f, 100f);
    /// <summary>
    /// Half-extents for explosion placement: x in [-250, 250] and y in [-200, 200].
    /// </summary>
    readonly Vector2 _explosionArea = new Vector2(250f, 200f);

    public readonly Vector2 shotBossArea = new Vector2(500f, 400f);
    readonly string _normalBossPrefix = "normal_boss";
    readonly string _specialBossPrefix = "special_boss";
    readonly string _glowSuffix = "glow";
    /// <summary>
    /// Local position that NormalizeBossScale writes back.
    /// </summary>
    readonly Vector3 _normalizeBossPosition = new Vector3(158f, -70f, 0f);


    /// <summary>
    /// The handles are kept so that Idle, Hit, Break and Escape can stop exactly the running
    /// instance. CoAction assigns _coEye and _coMouth each time it starts one.
    /// </summary>
    IEnumerator _coAction; // 待機モーションをするやつ
    IEnumerator _coEye; // 目の動き
    IEnumerator _coMouth; // 口の動き
    IEnumerator _coHit; // ヒット時の動き

    /// <summary>
    /// The state index used in sprite names: 3 while idle, 2 after a normal hit and 1 after a
    /// weakness hit.
    /// </summary>
    int _currentIndex = 3;
    /// <summary>
    /// Stays null when no MeteorScene is loaded. Every use checks for null first, so screen shake
    /// is simply skipped.
    /// </summary>
    MeteorController _meteorController;

    /// <summary>
    /// Assigned only in Setup. UpdateSprite and CoHit read it, so Setup must run before any motion.
    /// </summary>
    string _prefix;

    public override void Awake()
    {
        base.Awake();
        // as the prefab held them: the face parts' sprites carried their shake clips
        foreach (BossPart part in new[] { _mouth, _pupil, _brow, _eye }) if (part.sprite.GetComponent<Animation>() == null) part.sprite.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Shake" };
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Reads the controller only when a MeteorScene exists, which lets the boss run in other
        // scenes.
        if (SceneManager.Instance.GetScene<MeteorScene>() != null)
        {
            _meteorController = SceneManager.Instance.GetScene<MeteorScene>().meteorController;
        }

        // Puts each part's sprite and glow back at local zero.
        foreach (var part in _parts)
        {
            part.Init();
        }
    }

    public override void Format()
    {
        base.Format();

        // Drops the reference. A later Init reads it again from the scene.
        if (_meteorController != null)
        {
            _meteorController = null;
        }
    }

    /// <summary>
    /// Normal maps to the Boss subtype, and every other BossType maps to SpecialBoss.
    /// </summary>
    public void Setup(UIAtlas atlas, UIAtlas additiveAtlas, Obtero.Models.Data.MeteorBossData.BossType type)
    {
        Setup(atlas, additiveAtlas, type == Obtero.Models.Data.MeteorBossData.BossType.Normal ?
            Obtero.Models.Data.MeteorData.MeteorSubType.Boss : Obtero.Models.Data.MeteorData.MeteorSubType.SpecialBoss);
    }

    public void Setup(UIAtlas atlas, UIAtlas additiveAtlas, Obtero.Models.Data.MeteorData.MeteorSubType type)
    {
        

        // Any subtype other than SpecialBoss or SpecialBossFever takes the default branch, which
        // uses the normal prefix and hides the glows.
        switch (type)
        {
            default:
                _prefix = _normalBossPrefix;
                _specialParticleIdle.gameObject.SetActive(false);
                _broken.spriteGlow.gameObject.SetActive(false);
                _body.spriteGlow.gameObject.SetActive(false);
                _eye.spriteGlow.gameObject.SetActive(false);
                _mouth.spriteGlow.gameObject.SetActive(false);
                break;
            case MeteorData.MeteorSubType.SpecialBoss:
            case MeteorData.MeteorSubType.SpecialBossFever:
                _prefix = _specialBossPrefix;
                _specialParticleIdle.gameObject.SetActive(true);
                _broken.spriteGlow.gameObject.SetActive(true);
                _body.spriteGlow.gameObject.SetActive(true);
                _eye.spriteGlow.gameObject.SetActive(true);
                _mouth.spriteGlow.gameObject.SetActive(true);
                // Each glow animation starts at a random time offset so the four loops do not
                // pulse in step.
                AnimationRandomPlay(_broken.spriteGlow.GetComponent<Animation>());
                AnimationRandomPlay(_body.spriteGlow.GetComponent<Animation>());
                AnimationRandomPlay(_eye.spriteGlow.GetComponent<Animation>());
                AnimationRandomPlay(_mouth.spriteGlow.GetComponent<Animation>());
                break;
        }

        foreach (var part in _parts)
        {
            part.sprite.atlas = atlas;
            if (part.spriteGlow != null)
            {
                // Glows draw from the additive atlas, and the main sprites from the regular one.
                part.spriteGlow.atlas = additiveAtlas;
            }
            UpdateSprite(part, _currentIndex);
        }

        foreach (var parts in _brokenDrops)
        {
            parts.sprite.atlas = atlas;
            // Drop sprites carry no state index: for example, the special prefix and part name
            // "arm" give "special_boss_arm". They stay hidden until CoBrokenDrop.
            parts.sprite.spriteName = _prefix + "_" + parts.partName;
            parts.root.gameObject.SetActive(false);
        }

        if (_explositons == null)
        {
            _explositons = new List<MeteorEffectExplosion>();
            for (int i = 0; i < _explosionMax; ++i)
            {
                // Clones are parented under _explosionRoot and reset to unit scale at the origin,
                // so CoExplosion's random offsets are relative to that root.
                MeteorEffectExplosion explosion = ObjectUtil.CloneGameObject(_explositonPrefab, _explosionRoot);
                explosion.transform.localScale = Vector3.one;
                explosion.transform.localPosition = Vector3.zero;
                _explositons.Add(explosion);
            }
        }

        foreach (MeteorEffectExplosion explosion in _explositons)
        {
            // Every Setup hides the whole pool, so a reused boss starts without leftover
            // explosions.
            explosion.gameObject.SetActive(false);
        }

        // Undoes what earlier Break or Escape runs left behind. Break hides _motion, and Escape
        // tweens it to y = 800, so both its active state and its position are restored here.
        _smoke.gameObject.SetActive(false);
        _motion.gameObject.SetActive(true);
        _specialParticleHit.gameObject.SetActive(false);
        _lineSpeedEffect.gameObject.SetActive(false);
        _circle.gameObject.SetActive(false);
        _brokenCircle.gameObject.SetActive(false);
        _motion.transform.localPosition = Vector3.zero;
        _brokenShockEffect.gameObject.SetActive(false);
        _smokeCigarette.Reset();
        _smokeFall.gameObject.SetActive(false);

        Idle();
    }

    public void Idle()
    {
        // ボス1-4パターンの動きA
        _currentIndex = 3;

        foreach (var part in _parts)
        {
            UpdateSprite(part, _currentIndex);
        }
        // The face parts use variant 1, the resting pose, while _parts take no variant.
        UpdateSprite(_pupil, _currentIndex, 1);
        UpdateSprite(_mouth, _currentIndex, 1);
        UpdateSprite(_eye, _currentIndex, 1);
        UpdateSprite(_broken, GetBrokenProgress());
        UpdateSprite(_body, _currentIndex);

        // Stops the face shake clips and resets their scale before the idle loop restarts.
        BossShakeStop();

        if (_coHit != null)
        {
            StopCoroutine(_coHit);
        }
        if (_coAction != null)
        {
            StopCoroutine(_coAction);
        }
        if (_coEye != null)
        {
            StopCoroutine(_coEye);
        }
        if (_coMouth != null)
        {
            StopCoroutine(_coMouth);
        }
        if (_coHit != null)
        {
            StopCoroutine(_coHit);
        }

        // The coroutine object is always created, but it is started only when the object is active
        // in the hierarchy, because Unity cannot start a coroutine on an inactive object.
        _coAction = CoAction();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(_coAction);
        }
    }

    IEnumerator CoAction()
    {
        while (true)
        {
            // The integer Random.Range(0, 4) gives 0 to 3, so the mouth runs one time in four and
            // the eye three times in four. The loop never ends by itself and is stopped through
            // the stored handles.
            var randomNum = Random.Range(0, 4);
            if (randomNum <= 0)
            {
                _coMouth = CoMouth();
                yield return StartCoroutine(_coMouth);
            }
            else
            {
                _coEye = CoEye();
                yield return StartCoroutine(_coEye);
            }
        }
    }

    IEnumerator CoMouth()
    {
        // ボス1-4パターンの動きC2
        yield return StartCoroutine(CoShakePart(_mouth, 0.4f, 5f));
        // Switches the mouth to variant 2 after a 0.4 s shake, holds for 1 to 3 s, then shakes
        // back to variant 1.
        UpdateSprite(_mouth, _currentIndex, 2);
        _mouth.motion.Shake();
        yield return new WaitForSeconds(Random.Range(1f, 3f));

        yield return StartCoroutine(CoShakePart(_mouth, 0.4f, 5f));
        UpdateSprite(_mouth, _currentIndex, 1);
        _mouth.motion.Shake();
        yield return new WaitForSeconds(Random.Range(1f, 3f));
    }

    IEnumerator CoEye()
    {
        // ボス1-4パターンの動きB2
        yield return StartCoroutine(CoShakePart(_eye));
        // A blink: the eye shows variant 2 with the pupil hidden for 0.1 s, then the eye returns
        // to variant 1 and the pupil is shown again.
        UpdateSprite(_eye, _currentIndex, 2);
        _pupil.sprite.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(CoShakePart(_eye));
        UpdateSprite(_eye, _currentIndex, 1);
        _pupil.sprite.gameObject.SetActive(true);
        yield return new WaitForSeconds(Random.Range(1f, 3f));

        // One blink in four is followed by a glance. The integer Random.Range(2, 4) picks pupil
        // variant 2 or 3, and then the pupil returns to variant 1.
        var random = Random.Range(0, 4);
        if (random < 1)
        {
            // ボス1-4パターンの動きB3
            yield return StartCoroutine(CoShakePart(_eye));
            UpdateSprite(_pupil, _currentIndex, Random.Range(2, 4));
            yield return new WaitForSeconds(Random.Range(1f, 3f));

            yield return StartCoroutine(CoShakePart(_eye));
            UpdateSprite(_pupil, _currentIndex, 1);
            yield return new WaitForSeconds(Random.Range(1f, 3f));
        }
    }

    public void Hit(bool isHitWeakness)
    {
        if (_coAction != null)
        {
            StopCoroutine(_coAction);
        }
        if (_coEye != null)
        {
            StopCoroutine(_coEye);
        }
        if (_coMouth != null)
        {
            StopCoroutine(_coMouth);
        }
        if (_coHit != null)
        {
            StopCoroutine(_coHit);
        }

        // Starts a fresh hit sequence. CoHit ends by calling Idle, which resumes the idle loop.
        _coHit = CoHit(isHitWeakness);
        StartCoroutine(_coHit);
    }

    IEnumerator CoHit(bool isHitWeakness)
    {
        SoundManager.Instance.PlaySE(SeId.BossDamage);

        if( _prefix == _specialBossPrefix )
        {
            _specialParticleHit.gameObject.SetActive(true);
            _specialParticleHit.Play();
        }
        // Shows the pupil again in case the hit interrupted a blink while it was hidden.
        _pupil.sprite.gameObject.SetActive(true);

        // A weakness hit uses state index 1 and a shake strength of 60. A normal hit uses index 2
        // and the default MotionObject shake.
        if (isHitWeakness)
        {
            _currentIndex = 1;
            _motion.Shake(60f);
        }
        else
        {
            _currentIndex = 2;
            _motion.Shake();
        }

        // Only _parts, the body and the broken part are redrawn here. The face parts keep their
        // current sprite names.
        foreach (var part in _parts)
        {
            UpdateSprite(part, _currentIndex);
        }
        UpdateSprite(_body, _currentIndex);
        UpdateSprite(_broken, GetBrokenProgress());
        

        BossShake();

        if (isHitWeakness)
        {
            foreach (var part in _parts)
            {
                // On a weakness hit, each part flashes red and then fades back to white.
                ChangeColor(part);
            }
        }

        if (_prefix == _specialBossPrefix)
        {
            _specialParticleHit.gameObject.SetActive(true);
            _specialParticleHit.Play();
        }

        // After 0.4 s, Idle resets the index to 3 and redraws the resting sprites.
        yield return new WaitForSeconds(0.4f);

        BossShakeStop();

        Idle();
    }

    /// <summary>
    /// Returns the Coroutine so the caller can yield until the whole destruction sequence finishes.
    /// </summary>
    public Coroutine Break()
    {
        if (_coAction != null)
        {
            StopCoroutine(_coAction);
        }
        if (_coEye != null)
        {
            StopCoroutine(_coEye);
        }
        if (_coMouth != null)
        {
            StopCoroutine(_coMouth);
        }
        if (_coHit != null)
        {
            StopCoroutine(_coHit);
        }
        
        return StartCoroutine(CoBreak());
    }

    /// <summary>
    /// Timeline: shake 1.2 s, pause 0.6 s, shake with a looping motion shake for 0.5 s, then about
    /// 2 s of explosions, the big blast and the scattering parts.
    /// </summary>
    IEnumerator CoBreak()
    {
        BossShake();
        yield return new WaitForSeconds(1.2f);
        BossShakeStop();
        yield return new WaitForSeconds(0.6f);
        BossShake();
        _motion.ShakeLoop(20f, 0.01f);
        yield return new WaitForSeconds(0.5f);

        SoundManager.Instance.PlayLoopSE(SeId.ExplosionBombLoop);

        // Two passes over all pooled explosions, each about 1 s, while the looping bomb sound
        // plays.
        yield return StartCoroutine(CoExplosion());
        yield return StartCoroutine(CoExplosion());

        SoundManager.Instance.StopLoopSE();

        if (_meteorController != null)
        {
            _meteorController.gameController.shake.ShakeLoop(40f, 0.01f);
        }

        _smoke.gameObject.SetActive(true);
        _smoke.Play();

        _motion.ShakeStop();
        // Hides the whole boss rig so only the smoke, the blast and the drop parts remain. Setup
        // turns it back on.
        _motion.gameObject.SetActive(false);
        BossShakeStop();
        _specialParticleIdle.Stop();

        SoundManager.Instance.PlaySE(SeId.ExplosionLarge);

        _brokenShockEffect.gameObject.SetActive(true);
        _brokenShockEffect.Play();
        _brokenCircle.alpha = 1f;
        _brokenCircle.transform.localScale = Vector3.zero;
        _brokenCircle.gameObject.SetActive(true);
        // The ring grows from zero to 8× over 0.2 s with an ease-in-cubic curve. It fades out only
        // after the drop parts finish.
        HOTween.To(_brokenCircle.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(8f, 8f, 1f)).Ease(EaseType.EaseInCubic));

        // The camera shake keeps looping until every drop animation has finished.
        yield return StartCoroutine(CoBrokenDrop());

        if (_meteorController != null)
        {
            _meteorController.gameController.shake.ShakeStop();
        }

        _brokenCircle.ChangeAlpha(0f, 0.6f);
    }

    public Coroutine Escape()
    {
        if (_coAction != null)
        {
            StopCoroutine(_coAction);
        }
        if (_coEye != null)
        {
            StopCoroutine(_coEye);
        }
        if (_coMouth != null)
        {
            StopCoroutine(_coMouth);
        }
        if (_coHit != null)
        {
            StopCoroutine(_coHit);
        }

        return StartCoroutine(CoEscape());
    }

    IEnumerator CoEscape()
    {
        // Redraws the resting face at the current index before the escape motion.
        foreach (BossPart part in _parts)
        {
            UpdateSprite(part, _currentIndex);
        }
        UpdateSprite(_pupil, _currentIndex, 1);
        UpdateSprite(_mouth, _currentIndex, 1);
        UpdateSprite(_eye, _currentIndex, 1);
        UpdateSprite(_broken, GetBrokenProgress());
        UpdateSprite(_body, _currentIndex);

        yield return new WaitForSeconds(0.2f);

        _motion.ShakeLoop(20f, 0.01f);
        yield return new WaitForSeconds(1.1f);
        _motion.ShakeStop();
        yield return new WaitForSeconds(0.2f);

        if (_meteorController != null)
        {
            // A single screen shake is timed with the launch that follows.
            _meteorController.gameController.shake.Shake(40f);
        }

        _lineSpeedEffect.gameObject.SetActive(true);
        _lineSpeedEffect.alpha = 0;
        _lineSpeedEffect.ChangeAlpha(1f, 0.1f);

        _circle.gameObject.SetActive(true);
        _circle.Play();

        SoundManager.Instance.PlaySE(SeId.GameBatterSwing);

        // Moves the rig to y = 800 over 0.1 s. Setup later resets it to zero.
        HOTween.To(_motion.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0f, 800f, 0f)).Ease(EaseType.Linear));
        yield return new WaitForSeconds(0.2f);

        // Fades the speed lines out over 0.2 s and deactivates them in the completion callback.
        _lineSpeedEffect.ChangeAlpha(0f, 0.2f, () =>
        {
            _lineSpeedEffect.gameObject.SetActive(false);
        });

        yield return new WaitForSeconds(0.2f);
    }
    #region ボスの状態等

    /// <summary>
    /// Builds names such as: prefix "normal_boss", index 3, part "eye", suffix 2 →
    /// "normal_boss_3_eye_2", with glow "normal_boss_3_eye_glow_2". An index of 0 or less omits the
    /// index segment, and a suffixIndex of 0 or less (the default is -1) omits the variant.
    /// </summary>
    void UpdateSprite(BossPart part, int index, int suffixIndex = -1)
    {
        var partNameBase = part.partName;
        var partName = partNameBase;
        var partNameGlow = partNameBase + "_" + _glowSuffix;


        if (suffixIndex > 0)
        {
            partName = partNameBase + "_" + suffixIndex;
            partNameGlow = partNameBase + "_" + _glowSuffix + "_" + suffixIndex;
        }
        // 普通
        if (index <= 0)
        {
            part.sprite.spriteName = _prefix + "_" + partName;
            // Only the main sprite is resized to its atlas size. The glow keeps its size.
            part.sprite.MakePixelPerfect();
            if (part.spriteGlow != null)
            {
                part.spriteGlow.spriteName = _prefix + "_" + partNameGlow;
            }
        }
        // 切り替え
        else
        {
            part.sprite.spriteName = _prefix + "_" + index + "_" + partName;
            part.sprite.MakePixelPerfect();
            if (part.spriteGlow != null)
            {
                part.spriteGlow.spriteName = _prefix + "_" + index + "_" + partNameGlow;
            }
        }

       
    }

    IEnumerator CoShakePart(BossPart part, float waitTime = 0.1f, float vibration = 5f)
    {
        // Calls Setup on the part's motion before each loop, then stops the shake after waitTime.
        part.motion.Setup();
        part.motion.ShakeLoop(vibration, 0.01f);
        yield return new WaitForSeconds(waitTime);
        part.motion.ShakeStop();
    }

    void AnimationRandomPlay(Animation animation)
    {
        // Starts the default clip at a random time between 0 and 1 s so that several parts do not
        // move in lockstep. The object needs an Animation component whose clip is assigned.
        animation[animation.clip.name].time = Random.Range(0f, 1f);
        animation.Play();
    }

    void AnimationStop(Animation animation)
    {
        animation.Stop();
        // Stopping the clip leaves the transform wherever the clip left it, so the scale is set
        // back to one.
        animation.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// ボスのある場所の色を一瞬だけ反転する.
    /// </summary>
    /// <param name="part">Part.</param>
    void ChangeColor(BossPart part)
    {
        // Turns red at once, then tweens back to white over 0.3 s.
        part.motion.color = Color.red;
        part.motion.ChangeColor(Color.white, 0.3f);
    }

    int GetBrokenProgress()
    {
        var userBoss = MeteorLogic.GetState().meteorInfo.boss.userBoss;
        int index = 0;
        if (userBoss != null)
        {
            // Example: remainLife 40 and maxLife 100 give 0.4 × 3 = 1.2, which rounds up to 2.
            // Full life gives 3.
            index = (int)Mathf.Ceil((float)userBoss.remainLife / (float)userBoss.maxLife * _brokenProgressMax);
        }

        // No userBoss, or a remaining life of 0 or less, yields stage 1.
        if (index <= 0)
        {
            index = 1;
        }

        return index;
    }
    #endregion

    #region 爆発
    /// <summary>
    /// 爆発管理.
    /// </summary>
    /// <returns>The explosion.</returns>
    IEnumerator CoExplosion()
    {
        if (_explositons != null)
        {
            foreach (MeteorEffectExplosion explosion in _explositons)
            {
                explosion.gameObject.SetActive(true);
                // Each explosion is moved to a random point inside _explosionArea around
                // _explosionRoot before it plays.
                explosion.transform.localPosition = new Vector3(Random.Range(-_explosionArea.x, _explosionArea.x), Random.Range(-_explosionArea.y, _explosionArea.y), 0f);
                explosion.Play();
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    IEnumerator CoBrokenDrop()
    {
        foreach (var part in _brokenDrops)
        {
            part.root.gameObject.SetActive(true);
            part.root.transform.localPosition = new Vector3(Random.Range(-_brokenDropArea.x, _brokenDropArea.x), Random.Range(-_brokenDropArea.y, _brokenDropArea.y), 0f);
            // The integer Random.Range(1, 6) picks a clip from "Broken1" to "Broken5". Each root
            // needs an Animation holding all five clips.
            part.root.GetComponent<Animation>().Play("Broken" + Random.Range(1, 6));
            part.sprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 360)));
            // Parts start 0.01 s apart with a random spin on the sprite.
            yield return new WaitForSeconds(0.01f);
        }
        // 終わるまで待ちます
        foreach (var part in _brokenDrops)
        {
            // Waits on each part in turn. A part that has already finished passes at once, so the
            // total wait matches the longest-running part.
            Animation animation = part.root.GetComponent<Animation>();
            while (animation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    #endregion

    void BossShake()
    {
        // Plays the shake clip on the sprite of each of the four face parts. Awake attaches the
        // clip when a sprite lacks an Animation.
        AnimationRandomPlay(_mouth.sprite.GetComponent<Animation>());
        AnimationRandomPlay(_pupil.sprite.GetComponent<Animation>());
        AnimationRandomPlay(_brow.sprite.GetComponent<Animation>());
        AnimationRandomPlay(_eye.sprite.GetComponent<Animation>());
    }

    void BossShakeStop()
    {
        AnimationStop(_mouth.sprite.GetComponent<Animation>());
        AnimationStop(_pupil.sprite.GetComponent<Animation>());
        AnimationStop(_brow.sprite.GetComponent<Animation>());
        AnimationStop(_eye.sprite.GetComponent<Animation>());
    }

    public void NormalizeBossScale()
    {
        transform.localPosition = _normalizeBossPosition;
        transform.localScale = Vector3.one;
        // アニメーションの中でいじられてるので、もう一回
        transform.localPosition = _normalizeBossPosition;
        transform.localScale = Vector3.one;
    }

    public void SmokeCigarette()
    {
        // Activates the cigarette smoke effect and plays it. Setup calls Reset on it.
        _smokeCigarette.gameObject.SetActive(true);
        _smokeCigarette.Play();
    }

    public void SmokeFall()
    {
        // Activates the falling-smoke animation and plays it. Setup hides it again.
        _smokeFall.gameObject.SetActive(true);
        _smokeFall.Play();        
    }

    public void Reflesh()
    {
        foreach (var part in _parts)
        {
            if (part.spriteGlow != null)
            {
                // Each glow object's active state is flipped twice, so it ends where it started
                // after passing once through the opposite state.
                part.spriteGlow.gameObject.SetActive(!part.spriteGlow.gameObject.activeSelf);
                part.spriteGlow.gameObject.SetActive(!part.spriteGlow.gameObject.activeSelf);
            }
        }
    }


    /// <summary>
    /// A serialized part description: the drawn sprite, the part name used in sprite names, its
    /// shake motion and an optional glow sprite.
    /// </summary>
    [System.Serializable]
    class BossPart
    {
        public UISprite sprite; // 表示用UISprite
        public string partName; // パーツの名前
        public MotionObject motion; // shakeさせるやつ
        public UISprite spriteGlow;

        /// <summary>
        /// Resets the sprite and glow positions, skipping whichever is null.
        /// </summary>
        public void Init()
        {
        
            if (sprite != null)
            {
                sprite.transform.localPosition = Vector3.zero;
            }
            if (spriteGlow != null)
            {
                spriteGlow.transform.localPosition = Vector3.zero;
            }
        }

    }

    /// <summary>
    /// A serialized drop piece: the animated root that is moved and played, and the sprite that is
    /// named from the prefix and randomly rotated.
    /// </summary>
    [System.Serializable]
    class BrokenDropPart
    {
        public UISprite sprite; // 表示用UISprite
        public GameObject root; // アニメーション化するルート
        public string partName; // パーツの名前
    }
}
