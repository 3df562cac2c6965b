/*
 * Drives the rider in the cycling minigame. It sets up pooled player and cutie avatars on a bike
 * and plays an idle talking loop until StartGame. After that it handles jumps between three
 * platform heights, falls off platform edges, damage with a flashing invincible spell, and pause.
 * Jump picks the landing level at take-off through ChangeStatus, which asks each stage unit's
 * FindOne for a platform of the wanted type under the predicted landing x. FixedUpdate then moves
 * the rider along a fixed parabola until it reaches that height, sharing _status, _currentRight,
 * _isJumping and _canJump between these steps. Setup must run first, since it stores the
 * controller and state the rest reads.
 */
using System.Collections;
using UnityEngine;
using Obtero.Models.State;
using Obtero.Common;
using Obtero.Models.Data;

public class CyclingPlayer : CyclingObject
{
    [SerializeField]
    private Transform _container;

    [SerializeField]
    private Transform _playerAvatarContainer;

    [SerializeField]
    private Transform _cutieAvatarContainer;

    [SerializeField]
    private SpriteRenderer _targetRenderer;

    [SerializeField]
    private Animation _animation;

    [SerializeField]
    private CyclingPlayerBike _bike;

    [SerializeField]
    private Color _flashColor;

    [SerializeField]
    private GameObject _chanceTimeEffect;

    [SerializeField]
    private Transform _getHeartPositoin;

    [SerializeField]
    private  CyclingSpeedUpAnimation _speedUp;

    [SerializeField]
    private CyclingCutieSchoolSwitch _schoolSwitch;

    /// <summary>
    /// Level the rider stands on or is heading to; DoJump lands Bottom at y 0, Middle at 168 and
    /// High at 336.
    /// </summary>
    public enum Status
    {
        Bottom = 0,
        Middle ,
        High,
    }

    /// <summary>
    /// Set true only by JumpEnd or SetCanJump; Reset and JumpBegin clear it, so no jump can start
    /// while one is in the air.
    /// </summary>
    private bool _canJump = false;
    private Status _status = Status.Bottom;
    private bool _isJumping = false;
    private bool _isInvincible = false;
    private bool _isPause = false;
    /// <summary>
    /// Height the arc is measured from: the take-off y for a jump, but 195 below the current y for
    /// a fall off an edge, so that fall starts at the arc's peak.
    /// </summary>
    private float _beginPositionY;
    /// <summary>
    /// Seconds spent in the current arc, advanced by DoJump.
    /// </summary>
    private float _delta;
    /// <summary>
    /// Right edge of the platform being stood on or landed on, as platform.right plus its unit's
    /// start, without the controller offset; CheckJumpDown adds the offset as it is at that moment.
    /// </summary>
    private float _currentRight;
    private PlayerAvatarAnimation _playerAvatar;
    private CutieAvatarAnimation _cutieAvatar;
    private CyclingState _state;

    // 定数
    private float _constBottomToMiddle
    {
        get
        {
            // Bottom (0) to Middle (168): the arc peaks at 195 and falls 27 to 168, so
            // sqrt(-168/195 + 1) ≈ 0.372 and the distance is stageSpeed × 0.25 × 1.372 ≈ 0.343 ×
            // stageSpeed.
            return LandingPointFormula(0, 0, 168f);
        }
    }

    private float _constMiddleToHigh
    {
        get
        {
            // Middle to High is the same 168 climb, so this equals the Bottom to Middle value.
            return LandingPointFormula(0, 168, 336f);
        }
    }

    private float _constHighToMiddle
    {
        get
        {
            // High to Middle falls 195 + 168 = 363 after the peak: sqrt(168/195 + 1) ≈ 1.364,
            // giving about 0.591 × stageSpeed.
            return LandingPointFormula(0, 336, 168f);
        }
    }

    private float _constNoChange
    {
        get
        {
            // Landing at the take-off height is LandingPointFormula with y0 equal to d, where the
            // root is 1: 0.25 + 0.25 seconds of travel, or 0.5 × stageSpeed.
            return _controller.stageSpeed * 0.25f * 2;
        }
    }

    private float _constHighDownToMiddle
    {
        get
        {
            // For a fall off a High edge, which starts at the peak: y0 141 is 336 - 195, so the
            // 168 drop takes 0.232 s, the x0 term removes the 0.25 s rise that never happens, and
            // the 47 matches the rider offset in CheckJumpDown's edge test; about 0.232 ×
            // stageSpeed - 47.
            return LandingPointFormula(-_controller.stageSpeed * 0.25f - 47, 141, 168);
        }
    }
    //-------------------------
    // public methods

    public bool isSettingAvatar { get; set; }

    /// <summary>
    /// Besides the base setup, adds a child holding the hearts trigger, a 100 by 200 box raised by
    /// 100 so it spans x -50 to 50 and y 0 to 200 in the child's space.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // as the prefab carried: the rider's trigger for the hearts it touches
        BoxCollider2D trigger = NGUITools.AddChild<CyclingPlayerHeartTrigger>(gameObject).gameObject.AddComponent<BoxCollider2D>(); trigger.isTrigger = true; trigger.size = new Vector2(100, 200); trigger.offset = new Vector2(0, 100);
    }

    /// <summary>
    /// Stores the controller and state, clears jump state, then builds the avatars; SetUpAvatar
    /// ends in Stay, so the rider starts in the idle talking pose with jumping off.
    /// </summary>
    public void Setup(CyclingController controller)
    {
        _controller = controller;
        _state = CyclingLogic.GetState();
        Reset();
        _cachedTransform = transform;
        ComputeConst();
        SetUpAvatar();
    }

    /// <summary>
    /// isSettingAvatar is true from here until the player avatar's SetUp invokes its callback.
    /// </summary>
    public void SetUpAvatar()
    {
        CyclingState state = CyclingLogic.GetState();

        // プレイヤーのセットアップ
        isSettingAvatar = true;
        PlayerLargeData playerData = state.player;
        PlayerAvatarAnimationData playerAvatarData = PlayerAvatarAnimationData.Create(playerData, PlayerAvatarAnimationData.CostumeType.SchoolUniform);
        // Avatars are taken from the pool once and kept until Format drops them; later calls only
        // run SetUp again with fresh data.
        if (_playerAvatar == null)
        {
            _playerAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _playerAvatar.transform.parent = _playerAvatarContainer;
            _playerAvatar.transform.localScale = Vector3.one;
            _playerAvatar.transform.localPosition = Vector3.zero;
        }

        _playerAvatar.renderQueueAdjuster.targetRenderer = _targetRenderer;
        _playerAvatar.SetUp(playerAvatarData, ()=>
        {
            isSettingAvatar = false;
        });

        // キューティーのセットアップ
        int cutieId = state.cutieId;
        CutieAvatarAnimationData cutieAvatarData = new CutieAvatarAnimationData(cutieId);
        if (_cutieAvatar == null)
        {
            _cutieAvatar = PoolingManager.Instance.GetPoolingObject<CutieAvatarAnimation>();
            _cutieAvatar.transform.parent = _cutieAvatarContainer;
            _cutieAvatar.transform.localScale = Vector3.one;
            _cutieAvatar.transform.localPosition = Vector3.zero;
            _cutieAvatar.renderQueueAdjuster.targetRenderer = _targetRenderer;
        }
         _cutieAvatar.SetUp(cutieAvatarData, null);
        CutieData cutieData = MasterDataManager.GetCutie(cutieId);
        _schoolSwitch.UpdateCutieSchool(_cutieAvatar, cutieData);

        Stay();
    }

    /// <summary>
    /// Places the pair facing each other beside the stopped bike, player at x 70 and cutie at -70,
    /// and starts both talk loops, which StartGame stops by name.
    /// </summary>
    public void Stay()
    {
        _bike.Stop();
        _bike.transform.localPosition = new Vector3(70, 52, 0);
        _cutieAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
        _playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
        _playerAvatarContainer.transform.localPosition = new Vector3(70, 0, -2);
        _cutieAvatarContainer.transform.localPosition = new Vector3(-70, 0, -1);
        StartCoroutine("PlayerStay");
        StartCoroutine("CutieStay");
    }

    /// <summary>
    /// Loops until stopped: one second of the talk-stay pose, then CyclingTalk1 or CyclingTalk2
    /// (the int Random.Range excludes 3), waiting each frame until that clip ends.
    /// </summary>
    IEnumerator PlayerStay()
    {
        while(true)
        {
            _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.CyclingTalkStay);
            yield return new WaitForSeconds(1.0f);
            int index = Random.Range(1, 3);
            _playerAvatar.Play(string.Format("CyclingTalk{0}", index));
            while(_playerAvatar.isPlaying)
            {
                yield return 0;
            }
        }
    }

    IEnumerator CutieStay()
    {
        while(true)
        {
            _cutieAvatar.Play(CutieAvatarAnimation.AnimationName.CyclingTalkStay);
            yield return new WaitForSeconds(1.0f);
            int index = Random.Range(1, 3);
            _cutieAvatar.Play(string.Format("CyclingTalk{0}",index));
            while(_cutieAvatar.isPlaying)
            {
                yield return 0;
            }
        }
    }

    public void ComputeConst()
    {
    }

    /// <summary>
    /// Horizontal distance, plus x0, covered at stageSpeed by a jump from y0 landing at d on
    /// DoJump's arc. The arc peaks 195 up after 0.25 s, and as 3120 = 195 / 0.25², the fall from
    /// the peak to d takes 0.25 × sqrt((y0 - d)/195 + 1) s; the result is stageSpeed × (0.25 + that
    /// time) + x0. d must be at most 195 above y0, or the root's argument is negative.
    /// </summary>
    private float LandingPointFormula(float x0, float y0, float d)
    {
        // Formula:
        // x1 = soukudo * 0.25f * sqrt( (y0 - d) / 195 + 1 ) + soukudo * 0.25f

        float initialSpeed = _controller.stageSpeed * 0.25f;
        return initialSpeed * Mathf.Sqrt((y0 - d) / 195.0f + 1.0f) + initialSpeed + x0;
    }

    /// <summary>
    /// Chooses the landing level at take-off; the first unit in stageUnitList whose FindOne matches
    /// wins and also sets _currentRight, and a level with no match falls back to a lower one.
    /// </summary>
    private void ChangeStatus()
    {
        float constBottomToMiddle = _constBottomToMiddle;
        float constMiddleToHigh   = _constMiddleToHigh;
        float constNoChange       = _constNoChange;
        float constHighToMiddle   = _constHighToMiddle;

        switch (_status)
        {
        // From the ground only a Middle platform is reachable; with none found, the status stays
        // Bottom.
        case Status.Bottom :
            for (int i = 0; i < _controller.stageUnitList.Count; i++)
            {
                CyclingStageUnit stage = _controller.stageUnitList[i];
                if (stage.FindOne(CyclingPlatformData.PlatformType.Middle, constBottomToMiddle, ref _currentRight))
                {
                    _status = Status.Middle;
                    break;
                }
            }
            break;

        // Prefers a High platform, then another Middle one at same-height distance, otherwise
        // drops to the ground.
        case Status.Middle :
            bool foundFromMiddle = false;
            for (int i = 0; i < _controller.stageUnitList.Count; i++)
            {
                CyclingStageUnit stage = _controller.stageUnitList[i];
                if (stage.FindOne(CyclingPlatformData.PlatformType.High, constMiddleToHigh, ref _currentRight))
                {
                    _status = Status.High;
                    foundFromMiddle = true;
                    break;
                }
            }

            if (!foundFromMiddle)
            {
                for (int i = 0; i < _controller.stageUnitList.Count; i++)
                {
                    CyclingStageUnit stage = _controller.stageUnitList[i];
                    if (stage.FindOne(CyclingPlatformData.PlatformType.Middle, constNoChange, ref _currentRight))
                    {
                        _status = Status.Middle;
                        foundFromMiddle = true;
                        break;
                    }
                }
            }

            if (!foundFromMiddle)
            {
                _status = Status.Bottom;
            }

            break;

        // Stays High if a High platform lies under the landing point, else tries Middle, else the
        // ground.
        case Status.High :
            bool foundFromHigh = false;
            for (int i = 0; i < _controller.stageUnitList.Count; i++)
            {
                CyclingStageUnit stage = _controller.stageUnitList[i];
                if (stage.FindOne(CyclingPlatformData.PlatformType.High, constNoChange, ref _currentRight))
                {
                    _status = Status.High;
                    foundFromHigh = true;
                    break;
                }
            }

            if (foundFromHigh)
            {
                return;
            }

            for (int i = 0; i < _controller.stageUnitList.Count; i++)
            {
                CyclingStageUnit stage = _controller.stageUnitList[i];
                if (stage.FindOne(CyclingPlatformData.PlatformType.Middle, constHighToMiddle, ref _currentRight))
                {
                    _status = Status.Middle;
                    foundFromHigh = true;
                    break;
                }
            }

            if (!foundFromHigh)
            {
                _status = Status.Bottom;
            }
            break;

        }
    }

    /// <summary>
    /// Within FixedUpdate, Time.deltaTime gives the fixed step, so the arc advances once per
    /// physics step; while paused neither jumps nor edge checks run and _delta stands still.
    /// </summary>
    void FixedUpdate()
    {
        if (_isPause)
        {
            return;
        }

        if (this._isJumping)
        {
            this.DoJump();
        }
        else
        {
            CheckJumpDown();
        }
    }

    /// <summary>
    /// Order matters: JumpBegin zeroes _delta, the current y becomes the arc base, and only then
    /// does ChangeStatus pick the level DoJump lands on.
    /// </summary>
    public void Jump()
    {
        if (this._canJump)
        {
            _animation.Play("CyclingPlayerJumpAnimation");

            //* Jump
            JumpBegin();
            _beginPositionY = _cachedTransform.localPosition.y;

            ChangeStatus();
        }
    }

    /// <summary>
    /// y = base + 195 - 3120 × (t - 0.25)²: y equals the base at t 0 and 0.5 and peaks 195 higher
    /// at t 0.25; landing is tested only on the way down.
    /// </summary>
    private void DoJump()
    {
        this._delta += Time.deltaTime;
        float v = this._delta - 0.25f; // 0.25秒後に着陸
        float y = -3120 * v * v + 195 + _beginPositionY;  // 対称移動
        _cachedTransform.LocalY(y);

        if (_delta > 0.25f)
        {
            float endPosition;
            switch (_status)
            {
            case Status.Middle:
                endPosition = 168;
                break;
            case Status.High:
                endPosition = 336;
                break;
            default:
                endPosition = 0;
                break;
            }

            // Accepts any y up to 10 above the target: rising from 0 to Middle, y drops through
            // 178 after the peak and JumpEnd snaps it to 168; a step that lands below the target
            // is snapped up as well.
            if (y <= endPosition + 10.0f)
            {
                this.JumpEnd(endPosition);
            }
        }
    }

    /// <summary>
    /// On Middle or High and not jumping, once the rider's x minus 47 passes the platform's right
    /// edge plus the current offset, a fall begins.
    /// </summary>
    void CheckJumpDown()
    {
        if (_status == Status.Bottom)
        {
            return;
        }

        float offset = this._controller.offset;
        if (_cachedTransform.localPosition.x - 47 > _currentRight + offset)
        {
            JumpBegin();

            // _delta 0.25 with the base 195 below places the rider at the arc's peak, so it only
            // falls.
            _delta = 0.25f;
            _beginPositionY = _cachedTransform.localPosition.y - 195;

            // From Middle the fall always ends on the ground; from High it looks for a Middle
            // platform under the landing point first.
            if (_status == Status.Middle)
            {
                _status = Status.Bottom;
            }
            else if (_status == Status.High)
            {
                float constHighDownToMiddle = _constHighDownToMiddle;
                for (int i=0; i <_controller.stageUnitList.Count ;i++)
                {
                    CyclingStageUnit stage = _controller.stageUnitList[i];
                    if (stage.FindOne(CyclingPlatformData.PlatformType.Middle, constHighDownToMiddle, ref _currentRight))
                    {
                        _status = Status.Middle;
                        return;
                    }
                }
                _status = Status.Bottom;
            }
        }
    }

    /// <summary>
    /// Shared by jumps and falls; stops the tires and any pending damage recovery so that recovery
    /// cannot replace the jump clip.
    /// </summary>
    private void JumpBegin()
    {
        this._isJumping = true;
        this._canJump = false;
        this._delta = 0.0f;
        this._bike.Stop();

        this.StopCoroutine("CoDamageAniamtion");
        _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.CyclingJump);
        _cutieAvatar.Play(CutieAvatarAnimation.AnimationName.CyclingJump);
    }

    /// <summary>
    /// Snaps y to the level, restarts the tires and clears any offset or rotation on _container;
    /// when the damage clip was the last played (hit in mid-air), the poses are left for
    /// CoDamageAniamtion to restore.
    /// </summary>
    private void JumpEnd(float endPosition)
    {
        this._isJumping = false;
        this._canJump = true;
        _cachedTransform.LocalY(endPosition);
        _bike.Play();
        this._container.localPosition = Vector3.zero;
        this._container.localRotation = Quaternion.Euler(0, 0, 0);

        if (_playerAvatar.lastAnimationName != PlayerAvatarAnimation.AnimationName.CyclingDamage.ToString())
        {
            _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.CyclingStay);
            PlayCutieStayInBike();
        }
    }

    /// <summary>
    /// Besides JumpEnd, the only way to allow jumping; after Setup or Reset it stays off until this
    /// is called with true.
    /// </summary>
    public void SetCanJump(bool canJump)
    {
        _canJump = canJump;
    }

    /// <summary>
    /// Puts the rider back on the ground level and ends invincibility, without moving the transform
    /// or stopping coroutines.
    /// </summary>
    public override void Reset()
    {
        _canJump = false;
        _isJumping = false;
        _isInvincible = false;
        _status = Status.Bottom;
        _bike.Stop();
    }

    public void StopBiking()
    {
        _bike.Stop();
        _playerAvatar.Stop();
        _cutieAvatar.Stop();
    }

    /// <summary>
    /// Ignored while invincible; CoFlashAnimation runs up to its first yield inside StartCoroutine,
    /// so invincibility is on before this returns.
    /// </summary>
    public void GetDamage(float ratio)
    {
        if (this._isInvincible)
        {
            return;
        }

        _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.CyclingDamage);
        _cutieAvatar.Play(CutieAvatarAnimation.AnimationName.CyclingDamage);
        this._controller.GetDamage(ratio);
        StartCoroutine("CoDamageAniamtion");
        StartCoroutine("CoFlashAnimation");
    }

    /// <summary>
    /// Waits until the damage clip has ended and the game is not paused, then returns both avatars
    /// to their riding poses.
    /// </summary>
    IEnumerator CoDamageAniamtion()
    {
        while(this._isPause || _playerAvatar.isPlaying)
        {
            yield return 0;
        }
        _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.CyclingStay);
        PlayCutieStayInBike();
    }

    /// <summary>
    /// Five flashes of _flashColor alternating with white: nine 0.1 s waits, so about 0.9 s of
    /// invincibility, plus any time held at the pause checks.
    /// </summary>
    IEnumerator CoFlashAnimation()
    {
        this._isInvincible = true;

        for (int i = 0; i < 4; ++i)
        {
            Flash(_flashColor);
            yield return new WaitForSeconds(0.1f);
            while (this._isPause)
            {
                yield return 0;
            }

            Flash(Color.white);
            yield return new WaitForSeconds(0.1f);
            while (this._isPause)
            {
                yield return 0;
            }
        }

        Flash(_flashColor);
        yield return new WaitForSeconds(0.1f);
        while (this._isPause)
        {
            yield return 0;
        }

        Flash(Color.white);
        this._isInvincible = false;
    }

    /// <summary>
    /// Tints both avatars and every bike sprite with the same color; white restores them.
    /// </summary>
    void Flash(Color avatarColor)
    {
        _playerAvatar.color = avatarColor;
        _playerAvatar.ApplyColor();
        _cutieAvatar.color = avatarColor;
        _cutieAvatar.ApplyColor();

        _bike.ChangeColor(avatarColor);
    }

    /// <summary>
    /// Starts the tires, puts both avatars facing right on the bike at x 10 and -4, and replaces
    /// the idle talk loops with riding poses.
    /// </summary>
    public void StartGame()
    {
        _bike.Play();
        _bike.transform.localPosition = new Vector3(0, 52, 0);
        _cutieAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
        _playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
        _playerAvatarContainer.transform.localPosition = new Vector3(10, 0, -2);
        _cutieAvatarContainer.transform.localPosition = new Vector3(-4, 0, -1);
        StopCoroutine("PlayerStay");
        StopCoroutine("CutieStay");
        _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.CyclingStay);
        PlayCutieStayInBike();
    }

    /// <summary>
    /// A loveCardRatioForGame above 1, such as 1.5, picks CyclingLovep; exactly 1 picks
    /// CyclingStay.
    /// </summary>
    void PlayCutieStayInBike()
    {
        if (_state.loveCardRatioForGame > 1)
        {
            _cutieAvatar.Play(CutieAvatarAnimation.AnimationName.CyclingLovep);
        }
        else
        {
            _cutieAvatar.Play(CutieAvatarAnimation.AnimationName.CyclingStay);
        }
    }

    /// <summary>
    /// The flag halts FixedUpdate and holds the damage coroutines at their pause checks.
    /// </summary>
    public void Pause()
    {
        Debug.Log("Pause Player");
        _isPause = true;
        _playerAvatar.Pause();
        _cutieAvatar.Pause();
        _bike.Stop();
    }

    /// <summary>
    /// Tires restart only on the ground; after a jump JumpEnd restarts them.
    /// </summary>
    public void Resume()
    {
        _isPause = false;
        _playerAvatar.Resume();
        _cutieAvatar.Resume();
        if (!_isJumping)
        {
            _bike.Play();
        }
    }

    public void ShowChanceTimeEffect()
    {
        _chanceTimeEffect.SetActive(true);
    }

    public void HideChanceTimeEffect()
    {
        _chanceTimeEffect.SetActive(false);
    }

    public Vector3 HeartGetPosition()
    {
        return _getHeartPositoin.position;
    }

    public void PlaySpeedUp(bool isMax)
    {
        if (isMax)
        {
            _speedUp.SpeedMax();
        }
        else
        {
            _speedUp.SpeedUp();
        }
    }

    public void ResetSpeedMax()
    {
        _speedUp.ResetSpeedMax();
    }

    /// <summary>
    /// Dropping the avatar references makes the next SetUpAvatar take new ones from the pool.
    /// </summary>
    public override void Format()
    {
        base.Format();
        _cutieAvatar = null;
        _playerAvatar = null;
    }
}
