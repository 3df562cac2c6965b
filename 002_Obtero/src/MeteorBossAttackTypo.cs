/*
 * Plays a boss-attack banner built from four sprite parts that slam in one after another and then
 * flash, shake and fade out. Setup picks the sprite prefix from the boss type, names each part's
 * sprite from that prefix and the part's index, and calls Reset so every part starts hidden at
 * full alpha. Play starts CoPlay, which brings in the first three parts with the delays in
 * _waitTimes, then the fourth, and waits for its tween before the flash, shakes and particle. Play
 * needs Init to have run, because Move's completion callback and CoPlay both use the meteor
 * controller that Init fetches and Format clears.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.Data;

public class MeteorBossAttackTypo : MeteorEffectBase
{
    /// <summary>
    /// One piece of the banner. index is appended to the prefix, so a part with index 2 under the
    /// special prefix shows the sprite "special_boss_typo_2".
    /// </summary>
    [System.Serializable]
    private class TypoPart
    {
        public MotionObject motion;
        public UISprite sprite;
        public int index;
        public ParticleSystem particle;
    }

    [SerializeField]
    private TypoPart[] _typos;
    [SerializeField]
    private ParticleSystem _fireParticle;
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private ColorObject _rect;

    private MeteorController _meteorControlelr;

    /// <summary>
    /// Set by Setup. CoPlay compares it with _specialBossPrefix to choose the fire particle over
    /// the normal one.
    /// </summary>
    private string _prefix;
    private readonly string _normalBossPrefix = "normal_boss_typo";
    private readonly string _specialBossPrefix = "special_boss_typo";

    /// <summary>
    /// Holds the delays after each of the first three parts. Its length of 3 is how many parts the
    /// loop in CoPlay brings in, and the fourth part is always read as _typos[3], so _typos needs
    /// at least four entries.
    /// </summary>
    private readonly float[] _waitTimes = {0.35f, 0.25f, 0.25f};

    public override void Awake()
    {
        base.Awake();
        // as the prefab filled: the banner's four parts, each with its motion, sprite and particle
        if (_typos.Length == 0) { _typos = new TypoPart[4]; for (int i = 0; i < _typos.Length; i++) { MotionObject motion = NGUITools.AddChild<MotionObject>(gameObject); _typos[i] = new TypoPart { motion = motion, sprite = NGUITools.AddChild<UISprite>(motion.gameObject), index = i + 1, particle = NGUITools.AddChild<ParticleSystem>(motion.gameObject) }; } }
    }

    public override void Init()
    {
        base.Init();

        _meteorControlelr = SceneManager.Instance.GetScene<MeteorScene>().meteorController;
    }

    public override void Format()
    {
        base.Format();

        _meteorControlelr = null;
    }

    public void Setup(UIAtlas atlas, MeteorBossData.BossType type)
    {
        // Any type other than Special gets the normal prefix.
        switch(type)
        {
            case MeteorBossData.BossType.Special:
                _prefix = _specialBossPrefix;
                break;

            default:
                _prefix = _normalBossPrefix;
                break;
        }

        foreach(TypoPart part in _typos)
        {
            part.sprite.atlas = atlas;
            part.sprite.spriteName = _prefix + "_" + part.index;
            part.sprite.MakePixelPerfect();
        }

        // Hides every part again so a Setup between plays starts from the hidden state.
        Reset();
    }

    public override Coroutine Play()
    {
        base.Play();

        return StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        // The loop does not wait for these tweens. Each lasts 0.1 seconds, which is shorter than
        // the 0.35 or 0.25 second wait that follows it.
        for(int index = 0; index < _waitTimes.Length; index++)
        {
            if(_typos[index] != null)
            {
                _typos[index].motion.gameObject.SetActive(true);
                Move(_typos[index]);

                yield return new WaitForSeconds(_waitTimes[index]);
            }
        }

        // The last part is moved outside the loop so that its tween can be awaited before the
        // impact.
        _typos[3].motion.gameObject.SetActive(true);
        Tweener tweener = Move(_typos[3]);

        while(!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _rect.gameObject.SetActive(true);
        // The flash rect fades toward alpha 0, and the callback deactivates it once the fade is
        // done.
        _rect.ChangeAlpha(0, 0.6f, ()=>
        {
            _rect.gameObject.SetActive(false);
        });

        _meteorControlelr.gameController.shake.Shake(40f);

        foreach(TypoPart typo in _typos)
        {
            typo.motion.Shake(80f);
        }

        // The special boss gets the fire particle and every other type gets the normal particle.
        if(_prefix == _specialBossPrefix)
        {
            _fireParticle.gameObject.SetActive(true);
            _fireParticle.Play();
        }
        else
        {
            _particle.gameObject.SetActive(true);
            _particle.Play();
        }

        // This 0.6 second wait matches the length of the flash fade.
        yield return new WaitForSeconds(0.6f);

        foreach(TypoPart typo in _typos)
        {
            // Each iteration's lambda captures its own typo, because a C# foreach variable is a
            // new variable on every iteration. That is how every part hides itself after its own
            // fade.
            typo.motion.ChangeAlpha(0, 0.3f, ()=>
            {
                typo.motion.gameObject.SetActive(false);
            });
        }

        // This wait covers the 0.3 second fade, so the Coroutine returned by Play ends only after
        // the parts are faded.
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Undoes what CoPlay leaves behind. It hides the parts, restores the alpha their fade took to
    /// 0, and hides the particle objects that Move's callback switched on.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        foreach(TypoPart typo in _typos)
        {
            typo.motion.gameObject.SetActive(false);
            typo.motion.alpha = 1;

            typo.particle.gameObject.SetActive(false);
        }

        _fireParticle.gameObject.SetActive(false);

        _rect.gameObject.SetActive(false);
        _rect.alpha = 1;
    }

    /// <summary>
    /// Sets the part to scale 5 and tweens it to scale 1 in 0.1 seconds with an ease-in cubic, so
    /// it speeds up as it lands. On completion it shows the particle, shakes the part and the
    /// screen, and plays the hit sound. The Tweener is returned so that CoPlay can poll isComplete.
    /// </summary>
    private Tweener Move(TypoPart part)
    {
        part.motion.transform.localScale = new Vector3(5, 5, 1);
        return HOTween.To(
            part.motion.transform, 
            0.1f, 
            new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic)
                            .OnComplete(()=>
            {
                part.particle.gameObject.SetActive(true);
                part.motion.Shake(40f);
                _meteorControlelr.gameController.shake.Shake(40f);
                SoundManager.Instance.PlaySE(SeId.BossDamage);
            })
        );
    }
}
