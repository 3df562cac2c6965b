/*
 * Lock-on reticle made of two halves that scrub a randomly chosen clip. LockOn resets both halves,
 * picks a clip and tweens animationTime from 0 to 1 over the given time, and the setter moves both
 * clips to that fraction of their length. Each LateUpdate copies the animated point transforms
 * onto the two sprites. While colour changing is on, it also recolours them from currentEnemy's
 * cutin result and freezes on red once Excellent is reached. currentEnemy must be set before
 * LockOn, because LateUpdate reads it from then on. Stop freezes the clips and the tween, and Hide
 * deactivates everything.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;
using Beltelio.Util;

public class MiniGameSnowBallFightTarget : BaseScript
{
    [SerializeField]
    private Transform _target1;
    [SerializeField]
    private Transform _target2;
    [SerializeField]
    private ColorObject _target1Sprite;
    [SerializeField]
    private ColorObject _target2Sprite;
    [SerializeField]
    private Transform _target1Point;
    [SerializeField]
    private Transform _target2Point;

    /// <summary>
    /// Set by the caller; LateUpdate reads its cutin result every frame while colour changing is
    /// on.
    /// </summary>
    [HideInInspector]
    public MiniGameSnowBallFightAvatarEnemy currentEnemy;

    private float _animationTime;

    private Transform _target1SpriteTransform;
    private Transform _target2SpriteTransform;
    private Transform _target1PointTransform;
    private Transform _target2PointTransform;

    private Tweener _animationTweener;

    private string _animationName;
    private float _animationLength;

    private bool _changeFlag;
    private bool _animationFlag;

    /// <summary>
    /// Colour shown for a Good judgment.
    /// </summary>
    private Color _goodColor = ColorUtil.HexToColor("ff9900");

    public float animationTime
    {
        get
        {
            return _animationTime;
        }
        set
        {
            // Drives both halves from one value so they stay in step; e.g. a 2 s clip at 0.25 is
            // placed at 0.5 s. The tween in LockOn writes this property by name.
            _animationTime = value;
            _target1.GetComponent<Animation>()[_animationName].time = _animationLength * _animationTime;
            _target2.GetComponent<Animation>()[_animationName].time = _animationLength * _animationTime;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // The two halves carried the Animation of their aim, as the scene file built them.
        foreach (Transform target in new[] { _target1, _target2 }) if (target.GetComponent<Animation>() == null) target.gameObject.AddComponent<Animation>();
        // Cached so LateUpdate need not fetch the transforms every frame.
        _target1SpriteTransform = _target1Sprite.transform;
        _target2SpriteTransform = _target2Sprite.transform;
        _target1PointTransform = _target1Point.transform;
        _target2PointTransform = _target2Point.transform;
    }

    public void LockOn(float time)
    {
        // Kills any earlier lock-on tween so two tweens don't write animationTime at once.
        KillTweener();

        _changeFlag = true;
        _animationFlag = true;

        _target1.gameObject.SetActive(true);
        _target2.gameObject.SetActive(true);
        _target1Sprite.gameObject.SetActive(true);
        _target2Sprite.gameObject.SetActive(true);

        _target1.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _target2.transform.localRotation = Quaternion.Euler(Vector3.zero);

        // Starting offsets for the sprites; LateUpdate overwrites them with the point positions
        // from the next frame on.
        _target1Sprite.transform.localPosition = new Vector3(100, 0, 0);
        _target2Sprite.transform.localPosition = new Vector3(-100, 0, 0);

        // Integer Range excludes 8, so the clip is one of SnowBallTarget1 to SnowBallTarget7.
        _animationName = "SnowBallTarget" + UnityEngine.Random.Range(1, 8);
        // Only the first half's clip length is read, and the setter applies it to both halves.
        _animationLength = _target1.GetComponent<Animation>()[_animationName].length;

        _target1.GetComponent<Animation>().Play(_animationName);
        _target2.GetComponent<Animation>().Play(_animationName);

        _animationTime = 0f;

        // Linear easing, so the clip position tracks elapsed time in proportion over the whole
        // lock-on.
        _animationTweener = HOTween.To(this, time, new TweenParms().Prop("animationTime", 1).Ease(EaseType.Linear));
    }

    public void Stop()
    {
        // Clearing both flags stops LateUpdate from moving or recolouring the sprites, so they
        // keep their last pose and colour.
        _changeFlag = false;
        _animationFlag = false;

        _target1.GetComponent<Animation>().Stop();
        _target2.GetComponent<Animation>().Stop();

        KillTweener();
    }

    public void Hide()
    {
        _target1.gameObject.SetActive(false);
        _target2.gameObject.SetActive(false);
        _target1Sprite.gameObject.SetActive(false);
        _target2Sprite.gameObject.SetActive(false);
    }

    private void KillTweener()
    {
        if (_animationTweener != null)
        {
            _animationTweener.Kill();
        }
    }

    private void LateUpdate()
    {
        if (_animationFlag)
        {
            _target1SpriteTransform.position = _target1PointTransform.position;
            _target2SpriteTransform.position = _target2PointTransform.position;
            _target1SpriteTransform.localScale = _target1PointTransform.localScale;
            _target2SpriteTransform.localScale = _target2PointTransform.localScale;
        }

        if (_changeFlag)
        {
            MiniGameCutin.ResultType type = currentEnemy.GetCutinResult(true);
            switch (type)
            {
                case MiniGameCutin.ResultType.Excellent:
                    _target1Sprite.color = Color.red;
                    _target2Sprite.color = Color.red;
                    // Once Excellent is reached, colouring stops, so the reticle stays red even if
                    // the result later changes.
                    _changeFlag = false;
                    break;

                case MiniGameCutin.ResultType.Good:
                    _target1Sprite.color = _goodColor;
                    _target2Sprite.color = _goodColor;
                    break;

                case MiniGameCutin.ResultType.Miss:
                    _target1Sprite.color = Color.white;
                    _target2Sprite.color = Color.white;
                    break;
            }
        }
    }
}
