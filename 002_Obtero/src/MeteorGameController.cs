/*
 * Runs the scene side of the meteor mini-game. It lays out the brick grid, throws balls at bricks
 * or at a boss, and plays the hit, clear, boss and fever effects. It also collects drops and
 * refills bricks through MeteorLogic requests. Most flows are coroutines that step
 * _info.meteorGameStatus from Default or BossDefault through Shot_DecideTarget, Shot_Damaged and
 * Shot_Appearanced, saving resume data between stages so that a re-entered shot skips the stages
 * already done. _clearShield stays on for the length of a shot and blocks IsEnableShot, while the
 * ShieldManager shield and the DirectActions status cover request waits and long animations. Setup
 * must run first, since it stores the controller and the state every other method reads.
 */
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Service;
using UnityEngine;

public class MeteorGameController : BaseScript
{
    /// <summary>
    /// Set by Setup; every flow uses it to reach the UI controller, the BGM, pause and resume, and
    /// the boss atlases.
    /// </summary>
    private MeteorController           _controller;
    /// <summary>
    /// Fetched from MeteorLogic.GetState in Setup and read by almost every method, so nothing here
    /// works before Setup.
    /// </summary>
    private Obtero.Models.State.MeteorState _state;
    [SerializeField] private MeteorItemController _itemController;
    [SerializeField] private MeteorBall           _ball;
    /// <summary>
    /// Its length caps how many targets a chance shot fires at; shorter candidate lists are padded
    /// with the main target to reach it.
    /// </summary>
    [SerializeField] private MeteorBall[]         _chanceBalls;
    [SerializeField] private MeteorEffectHit         _hitPrefab;
    [SerializeField] private MeteorEffectHitCritical _hitCriticalPrefab;
    [SerializeField] private GameObject                     _feverBackground;
    /// <summary>
    /// Shown by CoShowBossFeverMaxAnimation, which waits for its Show callback before hiding it
    /// again.
    /// </summary>
    [SerializeField] private TeamEventFeverPointTxt         _bossWarningTxt;
    /// <summary>
    /// Active from the start of CoShot until the shot flow finishes or bails out; while it is
    /// active, IsEnableShot refuses new shots.
    /// </summary>
    [SerializeField] private GameObject    _clearShield;
    [SerializeField] private GameObject    _colorShield;
    [SerializeField] private MotionObject  _shake;
    [SerializeField] private MeteorBoss    _boss;
    [SerializeField] private MeteorBossShow _bossShow;
    private PlayerAvatarAnimation _playerInstance;
    [SerializeField] private UITexture             _playerContainer;
    [SerializeField] private MeteorEffectBase      _clearBonus;
    [SerializeField] private MeteorClearBonusValue _clearBonusValue;
    [SerializeField] private MeteorFeverTypo       _feverTypo;
    [SerializeField] private MeteorEffectParticle  _batting;
    [SerializeField] private MeteorEffectExplosionLarge _explosion;
    [SerializeField] private MeteorSpecialBossImpact _specialBossImpact;
    [SerializeField] private MeteorBossAttackTypo  _bossAttackTypo;
    [SerializeField] private MeteorEffectBase      _bossBrokenTypo;
    [SerializeField] private UISprite _tee;
    [SerializeField] private UISprite _teeBall;
    [SerializeField] private UISprite _teeCircle;
    [SerializeField] private MeteorBackground _background;

    /// <summary>
    /// True while KillBoss or EscapeBoss is running, so CheckAndEscapeBoss cannot start a second
    /// removal of the same boss.
    /// </summary>
    private bool _isRequestBossEscape = false;

    /// <summary>
    /// Local position each thrown ball is reset to before it is tweened toward its target.
    /// </summary>
    [SerializeField] private Vector3 _ballFirstPosition = Vector3.zero;
    /// <summary>
    /// SwapUI indexes this: entry 0 is used when the UI sits on the left, entry 1 when it sits on
    /// the right.
    /// </summary>
    [SerializeField] private Vector3[] _playerAvatarPosition;

    /// <summary>
    /// Same object as _state.meteorInfo, so the code below mixes both spellings for one set of
    /// data, and it needs Setup to have run.
    /// </summary>
    private MeteorInfo _info { get { return _state.meteorInfo; } }

    public GameObject clearShield { get { return _clearShield; } }

    public GameObject colorShield { get { return _colorShield; } }

    public MotionObject shake { get { return _shake; } }

    public override void Awake()
    {
        base.Awake();
        // as the scene file filled: where the player stands with the UI on the left and on the right
        _playerAvatarPosition = new Vector3[2];
        // as the scene file wired: the button that collects the drops
        WireTaps("OnClickCollectDrops");
    }

    // タップしてから全回収されるまでのフラグ
    private bool isAllCollecting = false;

    // 収集中
    public bool isCollecting { get {
        // True from the start of CoCollectAllDrops until its shield-hide callback, or while the
        // item controller reports its own collection.
        return isAllCollecting || _itemController.isCollecting;
    } }

    public void ShowAvatar()
    {
        // The avatar comes from the pool only once and is then kept; later calls only set it up
        // again and replay the ready pose.
        if ( _playerInstance == null )
        {
            _playerInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _playerInstance.gameObject.SetActive( true );
            _playerInstance.transform.parent        = _playerContainer.transform;
            _playerInstance.transform.localScale    = Vector3.one;
            _playerInstance.transform.localPosition = Vector3.zero;
            // Ties the avatar's render queue to the container texture, so it draws in that
            // widget's order.
            _playerInstance.renderQueueAdjuster.targetWidget = _playerContainer;
        }
        // Reads the avatar data from _state, which is why Setup stores the state before calling
        // ShowAvatar.
        _playerInstance.SetUp( _state.playerAvatarAnimationData );
        SwapUI();
        _playerInstance.Play( PlayerAvatarAnimation.AnimationName.BattingSummaryReady );
    }

    public void SwapUI()
    {
        // With the UI on the right, the avatar uses index 1 and faces BackRight; otherwise it uses
        // index 0 and BackLeft. The else branch also covers a missing state.
        if ( _state != null && _playerInstance != null )
        {
            _playerContainer.transform.localPosition = _playerAvatarPosition[ _state.isRightPositionUI ? 1 : 0 ];
            _playerInstance.direction = _state.isRightPositionUI ? BaseAvatarAnimation.Direction.BackRight : BaseAvatarAnimation.Direction.BackLeft;
        }
        else
        {
            _playerContainer.transform.localPosition = _playerAvatarPosition[ 0 ];
            _playerInstance.direction = BaseAvatarAnimation.Direction.BackLeft;
        }
    }

    public void CheckPoolingObject()
    {
        // Asks the pool manager for ten of each hit effect, so CoPlayHitEffect can draw normal and
        // critical hits from the pool.
        Singleton<PoolingManager>.Instance.CheckAndAddPoolingObject<MeteorEffectHit>( _hitPrefab , 10 );
        Singleton<PoolingManager>.Instance.CheckAndAddPoolingObject<MeteorEffectHitCritical>( _hitCriticalPrefab , 10 );
        _itemController.CheckPoolingObject();
    }

    /// <summary>
    /// Hides every one-shot effect so that none shows from the scene's saved state. It then wires
    /// the item controller, reads the state and shows the avatar. The fever background follows
    /// whether fever had already started.
    /// </summary>
    public void Setup(MeteorController controller)
    {
        _clearShield.SetActive( false );
        _clearBonus.gameObject.SetActive( false );
        _clearBonusValue.gameObject.SetActive( false );
        _batting.gameObject.SetActive( false );
        _feverTypo.gameObject.SetActive( false );
        _explosion.gameObject.SetActive( false );
        _specialBossImpact.gameObject.SetActive( false );
        _bossAttackTypo.gameObject.SetActive( false );
        _bossBrokenTypo.gameObject.SetActive( false );

        _controller = controller;
        _itemController.Setup( controller );
        // Must come before ShowAvatar, which reads the avatar animation data from the state.
        _state        = MeteorLogic.GetState();
        ShowAvatar();
        _feverBackground.SetActive( _state.meteorInfo.isStartedFever );
    }

    public void ChangeTeeBall( bool isUseChance )
    {
        if ( isUseChance )
        {
            // A chance shot fires several balls, so the tee shows the triple-ball sprite.
            _teeBall.spriteName = "ball_controller_triple";
        }
        else
        {
            _teeBall.spriteName = "ball_controller";
        }

        // Resizes the widget to the newly chosen sprite, since the two sprites need not share a
        // size.
        _teeBall.MakePixelPerfect();
    }

    public void SetActiveTeeBall( bool isActive )
    {
        _teeBall.gameObject.SetActive( isActive );
    }

    /// <summary>
    /// Puts the current bricks on the grid, either dropped one by one or all at once. It then
    /// refreshes the column shadows and shows the drops.
    /// </summary>
    public void ShowMeteor( bool animation , MeteorController.CompleteDelegate onComplete )
    {
        // An empty grid first asks for enough supply data to fill every cell, xLength times
        // yLength.
        if (_info.currentBricks.Count == 0)
        {
            _itemController.GetSupplyData(MeteorItemController.xLength * MeteorItemController.yLength);
        }

        List <MeteorBrickData> list = _info.currentBricks;

        // The remain count starts as the number of bricks about to be shown.
        _itemController.remainCount = list.Count;

        // The animated path reports completion only after every brick has landed. The plain path
        // creates all bricks at once and calls onComplete before ShowMeteor returns.
        if (animation)
        {
            StartCoroutine(CoShowMeteor(onComplete));
        }
        else
        {
            for (int i = 0; i < _info.currentBricks.Count; i++)
            {
                _itemController.CreateMeteor(_info.currentBricks[i], _info.currentBricks[i].x, _info.isStartedFever);
            }
            
            if (onComplete != null)
            {
                onComplete();
            }
        }

        // In the animated case these run after the coroutine's first step, when only the first
        // brick exists; CoShowMeteor then redraws the shadow column by column as more bricks drop.
        UpdateBackgroundShadow();
        ShowDrops();
    }

    public void ShowDrops()
    {
        _itemController.ShowDrops();
    }

    private IEnumerator CoShowMeteor( MeteorController.CompleteDelegate onComplete )
    {
        // A column's shadow turns on as its first brick drops, so the background builds up in step
        // with the bricks.
        bool[] hasShadow = new bool[MeteorItemController.xLength];
        int complete = 0;
        for ( int i = 0 ; i < _info.currentBricks.Count ; i++ )
        {
            MeteorItem item = _itemController.CreateMeteor( _info.currentBricks[i] , _info.currentBricks[i].x , _info.isStartedFever );
            // Each landing plays a sound and a camera shake, then counts itself done. This count,
            // not the 0.1 second stagger, decides when onComplete fires.
            _itemController.FeatherDropItem( item , () =>
            {
                Singleton<SoundManager>.Instance.PlaySE( SeId.BossDamage );
                Singleton<CameraManager>.Instance.Shake( 10.0f , null , 0.1f );
                complete++;
            } );
            hasShadow[_info.currentBricks[i].x] = true;
            _background.UpdateShadow( hasShadow );
            yield return new WaitForSeconds( 0.1f );
        }

        // Waits for the last landings, which can finish after the stagger loop has ended.
        while ( complete < _info.currentBricks.Count )
        {
            yield return new WaitForEndOfFrame();
        }

        if ( onComplete != null )
        {
            onComplete();
        }
    }

    public void OnClickCollectDrops()
    {
        // Taps are ignored while a supply request is pending, and when both the current and the
        // collected drop lists are empty.
        if ( _info != null && MeteorLogic.isRequestedSupply == false )
        {
            if ( _info.currentDrops.Count > 0 || _info.collectedDrops.Count > 0 )
            {
                StartCoroutine( CoClickCollectDrops() );
            }
        }
    }

    private IEnumerator CoClickCollectDrops()
    {
        // A tap while a dialog is open does nothing, not even show the loading indicator.
        if ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
        {
            yield break;
        }
        Singleton<LoadingManager>.Instance.DisplayLoading();
        Singleton<ShieldManager>.Instance.DisplayClearShield();

        yield return CollectAllDrops();

        // Having balls again after the collection means the empty-ball alert no longer applies.
        if (_info.ballCount > 0)
        {
            _controller.StopEmptyAlert();
        }

        // Flags the next entry to sync and saves that flag with the resume data.
        _state.nextEnterWithSync = true;
        _state.SaveResumeData();

        Singleton<ShieldManager>.Instance.HideClearShield();
        Singleton<LoadingManager>.Instance.HideLoading();
    }

    /// <summary>
    /// Flies one ball from _ballFirstPosition to a jittered target, then starts the hit effect
    /// there. The int parameter is used only as the shake power.
    /// </summary>
    private IEnumerator CoShotBall( bool isCritical , MeteorBall ball , Vector3 targetPosition , int hp )
    {
        _teeBall.gameObject.SetActive( false );
        // The jitter is uniform within half the configured range in each direction. For example, a
        // range of 20 moves the target by between -10 and 10 units on that axis.
        targetPosition += new Vector3(Random.Range( -MeteorConst.MeteorPositionRandomRangeX / 2 , MeteorConst.MeteorPositionRandomRangeX / 2 ) ,
                                      Random.Range( -MeteorConst.MeteorPositionRandomRangeY / 2 , MeteorConst.MeteorPositionRandomRangeY / 2 ) , 0.0f );
        ball.transform.localPosition = _ballFirstPosition;

        ball.gameObject.SetActive( true );

        Tweener tweener = HOTween.To( ball.transform , MeteorConst.ShotTime , new TweenParms().Prop( "localPosition" , targetPosition ).Ease( EaseType.EaseOutCubic ) );
        // Polls the tween's completion flag once per frame instead of using a callback.
        while ( tweener.isComplete == false )
        {
            yield return 0;
        }

        ball.gameObject.SetActive( false );

        // The tee ball comes back only if there are balls left to throw.
        if ( _info.ballCount > 0 )
        {
            _teeBall.gameObject.SetActive( true );
        }
        // Started but not awaited, so the caller moves on while the hit effect plays.
        StartCoroutine(CoPlayHitEffect(isCritical, targetPosition, hp));
    }

    /// <summary>
    /// CoShot starts this without waiting, so the swing sound, the after-swing pose and the batting
    /// effect play while the ball is in flight.
    /// </summary>
    private IEnumerator CoSwing()
    {
        Singleton<SoundManager>.Instance.PlaySE( SeId.GameBatterHit );
        _playerInstance.Play( PlayerAvatarAnimation.AnimationName.BattingSummaryAfter );

        _batting.gameObject.SetActive( true );
        _batting.Reset();
        yield return _batting.Play();
        _batting.gameObject.SetActive( false );
    }

    /// <summary>
    /// A shot needs the info to be in a shootable status and no shot already in progress, which an
    /// active _clearShield marks.
    /// </summary>
    public bool IsEnableShot()
    {
        if ( !_info.IsShotableStatus() )
        {
            return false;
        }

        if(_clearShield.activeSelf)
        {
            return false;
        }

        return true;
    }

    public Coroutine PlayCollectAnimation( long beforePoint , bool reinitRequired , List <long> destroyed , bool isSkip )
    {
        return _itemController.PlayCollectAnimation( beforePoint , reinitRequired , destroyed , isSkip );
    }

    /// <summary>
    /// Returns the coroutine so callers can yield on it. onComplete fires only when the collection
    /// ends without lastCollectMetadata, and only after the shield is hidden.
    /// </summary>
    public Coroutine CollectAllDrops(OnComplete onComplete = null)
    {
        return StartCoroutine(CoCollectAllDrops(onComplete));
    }

    /// <summary>
    /// Sends all drops in batches, or refills the bricks when there are none. Afterwards it handles
    /// an error that lists unmatched drop keys: those drops are removed locally and reported
    /// through the error service. Otherwise it refreshes the ball count.
    /// </summary>
    private IEnumerator CoCollectAllDrops(OnComplete onComplete)
    {
        Singleton<ShieldManager>.Instance.DisplayClearShield();

        // Stays set until the shield-hide callback below, so isCollecting reads true for the whole
        // run.
        isAllCollecting = true;

        // ドロップがなかったら補充に行く
        if (!_info.HasDrop())
        {
            yield return Supply();
        }
        else
        {
            // Each round sends one batch. A set lastCollectMetadata ends the loop at once, and the
            // 0.2 second gap is left only when drops remain.
            while (_info.HasDrop())
            {
                yield return _itemController.CollectDrops();

                if (_info.lastCollectMetadata != null) { break; }

                if (_info.HasDrop())
                {
                    yield return new WaitForSeconds(0.2f);
                }
            }


            // The item controller may still be animating the last batch, so the code waits for it
            // before checking for errors.
            while (_itemController.isCollecting)
            {
                yield return null;
            }
        }

        // The message of this error holds the comma-separated keys of requested drops that were
        // not found in the response.
        if (_info.lastCollectMetadata != null
            && _info.lastCollectMetadata.error != null
            && _info.lastCollectMetadata.error.errorId == ErrorData.ErrorId.MeteorInvalidMkClientError)
        {
            string[] split = _info.lastCollectMetadata.error.message.Split(',');

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < split.Length; i++)
            {
                string mks = split[i];
                // Empty pieces are skipped. For example, "1,2," splits into "1", "2" and an empty
                // string.
                if (string.IsNullOrEmpty(mks))
                {
                    continue;
                }

                long mk = long.Parse(mks);

                // A key is removed from both the current and the collected lists wherever it is
                // found, and each removed drop is appended to the report text.
                MeteorDropData target = _info.currentDrops.Find(m => m.mk == mk);
                if (target != null)
                {
                    _info.currentDrops.Remove(target);
                    builder.Append(target.ToString());
                }

                target = _info.collectedDrops.Find(m => m.mk == mk);
                if (target != null)
                {
                    _info.collectedDrops.Remove(target);
                    builder.Append(target.ToString());
                }
            }

            // Both callbacks are empty, so the outcome of the report does not affect this flow.
            ErrorServiceGenerated.New().Report(
                "meteor_error",
                null,
                "request mks not found in response:" + builder,
                null,
                null,
                MyUserData.Instance.id,
                () =>
                {
                },
                (metadata) =>
                {
                }
            );
        }
        else if (_info.lastCollectMetadata == null)
        {
            // No metadata means the collection finished normally, so the ball count on the UI is
            // refreshed from the info.
            _controller.uiController.ballCount.SetUp(_state.meteorInfo.ballCount);
        }

        // The collecting flag clears only once the shield is hidden, and onComplete is skipped
        // whenever lastCollectMetadata is set.
        Singleton<ShieldManager>.Instance.HideClearShield(() =>
        {
            isAllCollecting = false;
            if (_info.lastCollectMetadata == null && onComplete != null)
            {
                onComplete();
            }
        });
    }

    public Coroutine Shot(Vector3 tapDirection , OnComplete onComplete)
    {
        return StartCoroutine( CoShot( tapDirection , onComplete ) );
    }

    /// <summary>
    /// Turns a tap into a shot. If the grid is empty, it refills the grid instead of shooting.
    /// Otherwise, from a default status, it picks a weighted target near the tap, starts the swing
    /// and runs the normal or the boss shot flow. onComplete fires after that flow returns.
    /// </summary>
    public IEnumerator CoShot( Vector3 tapDirection , OnComplete onComplete )
    {
        // Raised before anything else, so a second tap cannot start another shot while this one
        // runs. The shot flows lower it when they finish or bail out.
        _clearShield.SetActive(true);

        // メテオが砕きで補充される前にタップされた場合
        if (_itemController.remainCount == 0 && (_info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Default))
        {
            Debug.LogError("咚沒有被補充到喔");
            bool isWaiting = true;
            yield return CollectAllDrops(() =>
            {
                isWaiting = false;
            });
            while (isWaiting)
            {
                yield return null;
            }
            // Marked once the drops are in (with none, CollectAllDrops refills through CoSupply, which marks and waits on
            // Supply itself); it blocks other shot paths while the refill runs and is reset to Default after the new meteors appear.
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Supply;

            // Both flags are set before Enter is called, so that call sees them.
            _state.nextEnterWithSync = true;
            _state.reentryRequired = true;
            isWaiting = true;
            // Success and failure both end the wait, so a failed Enter still moves on to the
            // supply request.
            MeteorLogic.Enter(false, () =>
            {
                isWaiting = false;
            }, (Metadata meta) =>
            {
                isWaiting = false;
            });
            while (isWaiting)
            {
                yield return null;
            }

            isWaiting = true;
            MeteorLogic.Supply(OnSupply, (Metadata meta) =>
            {
                isWaiting = false;
            }, true, null);
            // OnSupply steps the status back from Supply (as CoSupply waits for); a failure clears isWaiting.
            while (isWaiting && _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Supply)
            {
                yield return null;
            }

            // New meteors are shown once the supply has finished or failed. The status then
            // returns to Default, and onComplete fires without any ball being thrown.
            yield return _itemController.Appearance();

            _clearShield.SetActive(false);
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Default;

            if (onComplete != null)
            {
                onComplete();
            }
            
            yield break;
        }

        // Targets are picked only when IsGameStatusDefault holds; otherwise the target already
        // stored in shotStatus is used as it is.
        if ( _info.IsGameStatusDefault() )
        {
            _itemController.comboCount = 0;
            // In a boss battle GetBlurTargets is told to ignore whether a brick is present, so any
            // cell in range can be a target.
            bool isBossBattle = ( _info.boss.userBoss != null );
            // centerX counts half-columns, twice as fine as the grid, so a tap is placed on one
            // half of a column. If no boundary matches, the rightmost half is used.
            int centerX = MeteorItemController.xLength * 2 - 1;
            int centerY = MeteorItemController.yLength / 2;
            float XLength = 0.5f / MeteorItemController.xLength;
            float yLength = 1.0f / MeteorItemController.yLength;
            // Finds the first half-column boundary right of the tap; the boundaries run from -0.5
            // to 0.5. For an xLength of 3 they sit at steps of 1/6. A tap at x = 0.1 first falls
            // below the boundary for i = 4 (about 0.167), which gives centerX 3, and
            // GetBlurTargets halves that to column 1.
            for ( int i = 1 ; i <= MeteorItemController.xLength * 2 ; i++ )
            {
                float width = -0.5f + XLength * i;
                if ( tapDirection.x < width )
                {
                    centerX = (i - 1);
                    break;
                }
            }
            // The row is the tap's y divided by one row's height. For example, with 4 rows, y =
            // 0.6 gives 2.4 and truncates to row 2. y is not clamped, so a high tap can land past
            // the top row.
            centerY = (int)(tapDirection.y / yLength);

            // 中心の5点の重み
            List <MeteorInfo.ShotTarget > shotTargets = new List <MeteorInfo.ShotTarget>();
            // Walks down from the tapped row until some row yields a centre target; rows out of
            // range yield nothing. If no row yields one, shotTargets stays empty and centerY ends
            // at -1.
            for ( ; centerY >= 0 ; centerY-- )
            {
                // A new int[1,2] holds a single zero offset, so only the centre cell itself is
                // tested.
                List <MeteorInfo.ShotTarget > list = GetBlurTargets( MeteorConst.ShotTargetCenterWeight , centerX , centerY , new int[1,2] , isBossBattle );
                if (list.Count > 0)
                {
                    shotTargets.AddRange( list );
                    break;
                }
            }
            // The centre weight always counts. The plus and cross weights are added only when
            // their group yields a target, so the draw is spread over the targets actually found.
            float totalWeight = MeteorConst.ShotTargetCenterWeight;


            // 追加の5点の重み
            if ( shotTargets.Count > 0 )
            {
                // This is searched only around a centre that was found, so centerY is a valid row
                // here.
                List <MeteorInfo.ShotTarget > pluses = GetBlurTargets( MeteorConst.ShotTargetPlusWeight , centerX , centerY , new int[,] {
                                                                           { 1, 0 }, { -1, 0 }, { 0, 1 }, { 0, -1 } }, isBossBattle );
                if ( pluses.Count > 0 )
                {
                    totalWeight += MeteorConst.ShotTargetPlusWeight;
                    shotTargets.AddRange( pluses );
                }
                List <MeteorInfo.ShotTarget > crosses = GetBlurTargets( MeteorConst.ShotTargetCrossWeight , centerX , centerY , new int[,] {
                                                                            { 1, 1 }, { -1, 1 }, { 1, -1 }, { -1, -1 } }, isBossBattle );
                if ( crosses.Count > 0 )
                {
                    totalWeight += MeteorConst.ShotTargetCrossWeight;
                    shotTargets.AddRange( crosses );
                }
            }

            // 重みに応じて対象を抽選
            if ( shotTargets != null && shotTargets.Count > 0 )
            {
                // Draws a point on the summed weight and walks the list, subtracting each weight
                // until the point falls inside one. With weights 5, 3 and 2, a draw of 6.5 passes
                // the centre (6.5 - 5 = 1.5) and lands on the plus target.
                float lot = UnityEngine.Random.Range(0.0f, totalWeight);
                for (int i = 0; i < shotTargets.Count; i++)
                {
                    MeteorInfo.ShotTarget target = shotTargets[i];
                    if (lot < target.weight)
                    {
                        _info.shotStatus.target = target;
                        break;
                    }
                    lot -= target.weight;
                }
            }
        }
        // コルーチンを並列化
        StartCoroutine( CoSwing() );

        // 通常時と頭目時で分岐
        if ( _info.boss.userBoss == null )
        {
            yield return StartCoroutine( CoNormalShot() );
        }
        else if ( _info.boss.userBoss != null )
        {
            yield return StartCoroutine( CoBossShot() );
        }

        if ( onComplete != null )
        {
            onComplete();
        }
    }

    /// <summary>
    /// Runs a boss shot in three stages keyed on the status: throw, damage and aftermath. The throw
    /// picks one cell or a spread of cells on the boss area. Damage is summed per target, with item
    /// drops, fever points and the hit animation. The aftermath either kills the boss or handles
    /// fever, expiry and the drop limit.
    /// </summary>
    public IEnumerator CoBossShot()
    {
        MeteorInfo.ShotTarget       shotTarget = _info.shotStatus.target;
        List <MeteorInfo.ShotTarget > shotTargets = _info.shotStatus.targets;
        MeteorBossInfo              boss = _info.boss;
        UserMeteorBossData          userBoss = boss.userBoss;
        MeteorBossData              bossData = userBoss.meteorBossData;

        // ボールを投げ終わるまで次に進まない
        if ( _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.BossDefault )
        {
            // A missing target is replaced by a random cell, but only in this local variable;
            // shotStatus is not updated.
            if ( shotTarget == null )
            {
                shotTarget = new MeteorInfo.ShotTarget( Random.Range( 0 , MeteorItemController.xLength ) , Random.Range( 0 , MeteorItemController.yLength ) );
            }

            if ( _info.shotStatus.isUseChance == false )
            {
                Vector2 bossArea = _boss.shotBossArea;
                // Cells map linearly onto the boss area. With a 300 by 200 area and a 3 by 4 grid,
                // cell (2, 1) aims at (200, 50) before CoShotBall adds its jitter.
                Vector3 targetPosition = new Vector3(bossArea.x / MeteorItemController.xLength * shotTarget.x , bossArea.y / MeteorItemController.yLength * shotTarget.y , 0.0f);
                int     shakePower     = 10;
                yield return StartCoroutine( CoShotBall( _info.shotStatus.isCritical , _ball , targetPosition , shakePower ) );

                // Stored in shotStatus.targets, which the damage stage reads.
                shotTargets.Add( shotTarget );
            }
            else
            {
                // Chance shots aim at the up to eight neighbours inside the grid, whether or not
                // anything is there, shuffled and placed behind the main target.
                List <MeteorInfo.ShotTarget > candidate = new List <MeteorInfo.ShotTarget>();
                for ( int dx = -1 ; dx <= 1 ; dx++ )
                {
                    for ( int dy = -1 ; dy <= 1 ; dy++ )
                    {
                        if ( dx == 0 && dy == 0 )
                        {
                            continue;
                        }

                        int tx = dx + shotTarget.x;
                        int ty = dy + shotTarget.y;
                        if ( tx < 0 || tx >= MeteorItemController.xLength ||
                             ty < 0 || ty >= MeteorItemController.yLength
                        )
                        {
                            continue;
                        }

                        candidate.Add( new MeteorInfo.ShotTarget( tx , ty ) );
                    }
                }
                if ( candidate.Count > 0 )
                {
                    candidate.Shuffle();
                }
                candidate.Insert( 0 , shotTarget );

                // Padding repeats the main target in shotTargets, and the damage loop below
                // handles every entry separately, so a padded target is damaged more than once.
                if ( candidate.Count < _chanceBalls.Length )
                {
                    while ( candidate.Count < _chanceBalls.Length )
                    {
                        candidate.Add( shotTarget );
                    }
                }

                // 取れるだけ
                List <Coroutine > routines = new List <Coroutine>();
                // All balls are started at once; yielding on each coroutine in turn ends after the
                // slowest ball.
                for ( int i = 0 ; i < candidate.Count && i < _chanceBalls.Length ; i++ )
                {
                    MeteorInfo.ShotTarget target      = candidate[i];
                    MeteorBall            chanceBall = _chanceBalls[i];

                    Vector2 bossArea = _boss.shotBossArea;
                    Vector3 targetPosition = new Vector3(bossArea.x / MeteorItemController.xLength * target.x , bossArea.y / MeteorItemController.yLength * target.y , 0.0f);
                    int     shakePower     = 10;
                    routines.Add( StartCoroutine( CoShotBall( _info.shotStatus.isCritical , chanceBall , targetPosition , shakePower ) ) );

                    shotTargets.Add( target );
                }

                foreach ( Coroutine routine in routines )
                {
                    yield return routine;
                }
            }
            
            // Moves on to the damage stage, which works from shotTargets alone.
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Shot_DecideTarget;
        }

        // ボスのダメージ計算
        if (_info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Shot_DecideTarget)
        {
            _playerInstance.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryReady);

            int  currentTotalDamage       = 0;
            bool isSomeShotHitWeakness    = false;
            // Each target is damaged separately. A weakness hit also counts toward the weakness's
            // limit, and once more hits land than bossData.weaknessAttackableCount allows, the
            // weakness is reset.
            for ( int i = 0 ; i < shotTargets.Count ; i++ )
            {
                bool hitWeakness = false;
                if ( boss.weakness.x == shotTargets[i].x && boss.weakness.y == shotTargets[i].y )
                {
                    hitWeakness = true;
                    isSomeShotHitWeakness = true;
                    boss.weakness.attackableCount++;
                    if ( boss.weakness.attackableCount > bossData.weaknessAttackableCount )
                    {
                        boss.weakness.Reset();
                    }
                }
                int currentDamage    = CalcBossDamage( shotTargets[i] , hitWeakness );
                currentTotalDamage += currentDamage;
            }

            // Drops one item for each multiple of itemDropDamage the new damage crosses. With 950
            // damage already dealt, an itemDropDamage of 400 and 300 new damage, 950 / 400 = 2 and
            // 1250 / 400 = 3, so one drop lands on a random hit cell.
            if (bossData.itemDropDamage > 0)
            {
                long currentDamage = userBoss.maxLife - userBoss.remainLife;
                long currentItemCount = currentDamage / bossData.itemDropDamage;
                long afterItemCount = (currentDamage + currentTotalDamage) / bossData.itemDropDamage;

                long dropItemCount = afterItemCount - currentItemCount;
                if (dropItemCount > 0)
                {
                    for (long i = 0; i < dropItemCount; i++)
                    {
                        MeteorInfo.ShotTarget target = shotTargets[Random.Range(0, shotTargets.Count)];
                        _itemController.CreateBossDrop(bossData.itemDropDamage, target.x, target.y);
                    }
                }
            }
            else
            {
                Debug.LogError("MeteorBossData ItemDropDamage沒有設定");
            }

            // Life drops by the summed damage and can go below zero; the kill check below treats
            // that the same as zero.
            boss.userBoss.remainLife -= currentTotalDamage;

            // The UI damage tween can be null, in which case there is nothing to wait for.
            Tweener tweener = _controller.uiController.BossDamage(currentTotalDamage);
            // Fever points are added once per shot, not per ball, using the weakness amount when
            // any ball hit the weakness. No points are added while fever is running.
            if (!_info.isStartedFever)
            {
                _info.userEventFeverPoint.point += (isSomeShotHitWeakness ? bossData.weaknessFeverPoint : bossData.feverPoint);
                _controller.uiController.userEventFeverGauge.OnHitEffect();
            }
            _boss.Hit(isSomeShotHitWeakness);
            if ( tweener != null )
            {
                while (false == tweener.isComplete)
                {
                    yield return null;
                }
            }
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Shot_Damaged;
        }

        // ボッコボコにして..
        if ( boss.userBoss.remainLife <= 0 )
        {
            // The life check here also runs for a call resumed at Shot_Damaged, since it is not
            // gated on the status.
            bool isWaiting = true;

            // 500Maxをオーバーしないために先に回収する
            if (_info.currentDrops.Count >= _info.sendableMaxBrickCount)
            {
                // Waits on the callback rather than on the coroutine, since onComplete fires only
                // after the shield is hidden.
                yield return CollectAllDrops(() =>
                {
                    isWaiting = false;
                });
                while (isWaiting)
                {
                    yield return 0;
                }
            }
            isWaiting = true;
            yield return KillBoss( () =>
            {
                isWaiting = false;
            } );
            while ( isWaiting )
            {
                yield return 0;
            }
            // If the info still holds a boss after KillBoss, the shot ends here and skips the
            // fever and BGM steps.
            if ( boss.userBoss != null )
            {
                _clearShield.SetActive( false );
                yield break;
            }
            
            yield return ExecuteFever();

            _controller.PlayBGM();
        }
        else
        {
            // 抽選でお知らせが出ている場合、ここで中断する
            if ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
            {
                // Waits for the dialog, then ends the shot without updating fever, the status or
                // the resume data.
                while ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
                {
                    yield return 0;
                }

                _clearShield.SetActive( false );
                yield break;
            }

            // 頭目撃破していないならチームフィーバーゲージ更新チェック
            yield return ExecuteFever();

            // The status goes to Default once the escape coroutine ends, whatever its outcome.
            if (userBoss != null && userBoss.IsExpired())
            {
                yield return EscapeBoss(null);
                _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Default;
            }
            else
            {
                // 頭目がいる場合
                // 回収上限に達していたら回収に行く
                if (_info.currentDrops.Count >= _state.meteorInfo.sendableMaxBrickCount)
                {
                    // Asyncで回収出来る条件を満たしている場合はSyncで回収しない
                    bool isEnableAsync = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Event_Meteor_Async_Collect);
                    // With async collection the batch is sent without waiting, so the shot is not
                    // held up by it.
                    if (isEnableAsync)
                    {
                        _itemController.CollectDrops(false);
                    }
                    else
                    {
                        yield return _itemController.CollectDrops();
                    }
                }

                // The boss stays, and the game waits for the next boss shot.
                _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.BossDefault;
            }
        }

        // A dialog still open ends the shot unsaved. Otherwise the resume data is saved and any
        // pending collect sleep is waited out before the shield drops.
        if ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
        {
            while ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
            {
                yield return 0;
            }
            _clearShield.SetActive( false );
            yield break;
        }

        _state.SaveResumeData();

        if ( _info.collectSleepTime > 0.0f )
        {
            yield return WaitForSleepTime();
        }

        _clearShield.SetActive( false );
    }

    /// <summary>
    /// Rolls a base damage from the weakness or normal range, multiplies it by the critical ratio
    /// and by any item or cheer ratio above 1, adds a flat friend bonus, and rounds up. For
    /// example, a base of 100 with critical 1.5 and item 1.2 gives 180, and a friend bonus of 5
    /// makes 185. A result of 180.4 would round up to 181.
    /// </summary>
    public int CalcBossDamage( MeteorInfo.ShotTarget shotTarget , bool isHitWeakness )
    {
        MeteorInfo.CurrentShotStatus currentShot = _info.shotStatus;
        MeteorBossInfo        boss      = _info.boss;
        UserMeteorBossData    userBoss  = boss.userBoss;
        MeteorBossData        bossData  = userBoss.meteorBossData;
        float currentTotalDamage = 0;

        // 基礎ダメージ計算
        if ( isHitWeakness )
        {
            currentTotalDamage = Random.Range( bossData.minWeaknessDamage , bossData.maxWeaknessDamage );
        }
        else
        {
            currentTotalDamage = Random.Range( bossData.minDamage , bossData.maxDamage );
        }

        // クリティカル倍率
        if ( currentShot.isCritical )
        {
            currentTotalDamage *= bossData.criticalDamageRatio;
        }

        // バトルアイテム倍率
        if ( currentShot.itemRatio != null )
        {
            // Ratios of 1 or below are ignored, so these can only raise the damage.
            if ( currentShot.itemRatio.Value > 1.0f )
            {
                currentTotalDamage *= currentShot.itemRatio.Value;
            }
        }

        // 後援倍率
        if ( currentShot.cheerRatio != null )
        {
            if ( currentShot.cheerRatio.Value > 1.0f )
            {
                currentTotalDamage *= currentShot.cheerRatio.Value;
            }
        }

        // 限定期間ボーナス
        if ( currentShot.friendNum > 0 )
        {
            // The bonus is added after all multipliers, so it is never scaled by them.
            EventFriendBonusData friendBonus = MasterDataManager.GetEventFriendBonus( currentShot.friendNum , EventFriendBonusData.ConditionType.Boss );
            if ( friendBonus != null )
            {
                currentTotalDamage += friendBonus.bonus;
            }
        }
        
        return Mathf.CeilToInt(currentTotalDamage);
    }

    /// <summary>
    /// Sets the escape flag and the DirectActions status before the coroutine starts, so
    /// CheckAndEscapeBoss and default-only flows stay out while it runs.
    /// </summary>
    private Coroutine KillBoss( OnComplete onComplete )
    {
        _isRequestBossEscape = true;
        _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.DirectActions;
        return StartCoroutine( CoKillBoss( onComplete ) );
    }

    private IEnumerator CoKillBoss( OnComplete onComplete )
    {
        Singleton < ShieldManager >.Instance.DisplayClearShield();
        bool isError    = false;
        bool isComplete = true;
        if ( isError == false )
        {
            // The break animation starts at once and runs alongside the request; it is awaited
            // only after the point animation.
            Coroutine breakroutine = _boss.Break();
            // Points from before the request are kept, so the collect animation can count up from
            // them.
            long beforePoint = _state.meteorInfo.GetTotalPoint(EventPointType.BP);
            // Waits for any other request to finish before sending this one.
            while (_state.isConnecting)
            {
                yield return null;
            }
            MeteorLogic.BossComplete(
                onSuccess: () =>
                {
                    isComplete = false;
                } ,
                onFailure: ( meta ) =>
                {
                    isError = true;
                    MeteorLogic.HandleError( meta );
                } );

            // isComplete stays true until the success callback clears it, so this loop waits for
            // either outcome.
            while ( isComplete && isError == false )
            {
                yield return null;
            }

            if ( isError == false )
            {
                // On success the collect animation plays first, then the break animation finishes
                // and the boss's shadow goes.
                yield return PlayCollectAnimation( beforePoint , false , _state.meteorInfo.destroyedMks , false );
                yield return breakroutine;
                _background.UpdateBossShadow( false );
                yield return new WaitForSeconds( 0.8f );
                _bossBrokenTypo.gameObject.SetActive( true );
                _bossBrokenTypo.Reset();
                yield return _bossBrokenTypo.Play();
                _bossBrokenTypo.gameObject.SetActive( false );
                _controller.uiController.HideBossLife();
                // New bricks appear in the emptied grid, and the shadow and the remain count
                // follow them.
                yield return _itemController.Appearance();
                UpdateBackgroundShadow();
                _itemController.UpdateRemain();
                // The boss is broken and gone: the game idles again without it, as CoBossShot sets after an escape.
                _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Default;
            }
            else
            {
                // エラーが起こったのでメトにステータスを戻す
                _state.meteorInfo.GameStatusBack();
            }
            // Saved on both outcomes, after the status has been set or stepped back.
            _state.SaveResumeData();
        }

        // onComplete fires before the escape flag is cleared and the shield hidden.
        if ( onComplete != null )
        {
            onComplete();
        }

        _isRequestBossEscape = false;
        Singleton<ShieldManager>.Instance.HideClearShield();
    }

    /// <summary>
    /// Mirrors KillBoss: the flag and DirectActions are set before the coroutine starts.
    /// </summary>
    private Coroutine EscapeBoss( OnComplete onComplete )
    {
        _isRequestBossEscape = true;
        _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.DirectActions;
        return StartCoroutine( CoEscapeBoss( onComplete ) );
    }
    private IEnumerator CoEscapeBoss( OnComplete onComplete )
    {
        Singleton<ShieldManager>.Instance.DisplayClearShield();
        bool isError    = false;
        bool isComplete = true;
        long beforePoint = _state.meteorInfo.GetTotalPoint( EventPointType.BP );
        while ( _state.isConnecting )
        {
            yield return null;
        }
        // An escape is reported with the same BossComplete request as a kill.
        MeteorLogic.BossComplete(
            onSuccess: () =>
            {
                isComplete = false;
            } ,
            onFailure: ( meta ) =>
            {
                isError = true;
                MeteorLogic.HandleError( meta );
            } );

        while ( isComplete && isError == false )
        {
            yield return null;
        }

        if ( isError == false )
        {
            yield return PlayCollectAnimation( beforePoint , false , _state.meteorInfo.destroyedMks , false );
            // The escape animation stands in for the break and the typo, and RemoveBoss hides the
            // boss and brings in new bricks.
            yield return _boss.Escape();
            _background.UpdateBossShadow( false );
            yield return RemoveBoss();
            // The boss has escaped and gone: the game idles again without it, as CoBossShot sets after an escape.
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Default;
        }
        else
        {
            // On failure the status steps back from DirectActions; this path saves no resume data.
            _info.GameStatusBack();
        }

        if ( onComplete != null )
        {
            onComplete();
        }

        _isRequestBossEscape = false;
        Singleton<ShieldManager>.Instance.HideClearShield();
    }

    // 全破壊クリアするときの処理
    private IEnumerator CoAllClear( bool isOnlyAnimation = false , long beforePoint = 0 )
    {
        Singleton<SoundManager>.Instance.PlaySE( SeId.Show );
        _clearBonus.gameObject.SetActive( true );
        _clearBonus.Reset();
        // Starts the clear-bonus typo and, ClearBonusValueDelay seconds later, the value display,
        // so the two overlap. Both are awaited before the value flies off. This runs when the grid
        // is emptied, and as animation only after a boss arrives.
        Coroutine clearBonusRoutine = _clearBonus.Play();
        yield return new WaitForSeconds( MeteorConst.ClearBonusValueDelay );
        _clearBonusValue.gameObject.SetActive( true );
        _clearBonusValue.Setup( _info.clearBonus );
        Coroutine clearBonusValueRoutine = _clearBonusValue.Play();
        yield return clearBonusRoutine;
        _clearBonus.gameObject.SetActive( false );
        yield return clearBonusValueRoutine;
        
        // Not awaited: the value flies to the BP display while the collection goes on, and the BP
        // update and hiding happen on arrival.
        _clearBonusValue.ShootItem( _controller.uiController.bp.transform , () =>
        {
            _controller.uiController.bp.HitValue( _info.clearBonus );
            _clearBonusValue.gameObject.SetActive( false );
        } );

        _info.currentClearBonus = _info.clearBonus;
        // Normally the drops are collected now. With isOnlyAnimation the data is already in, so
        // only the collect animation plays, starting from beforePoint.
        if ( isOnlyAnimation == false )
        {
            yield return _itemController.CollectDrops();
        }
        else
        {
            yield return PlayCollectAnimation( beforePoint , false , _state.meteorInfo.destroyedMks , false );
        }
    }

    /// <summary>
    /// Runs one normal shot as resumable stages keyed on meteorGameStatus: aim and throw, damage,
    /// refill, and boss lottery. Resume data is saved along the way. The shot then either starts a
    /// drawn boss, ending at BossDefault, or collects drops, ending at Default. Open dialogs end
    /// the shot early at several points.
    /// </summary>
    public IEnumerator CoNormalShot()
    {
        bool                    isError    = false;
        MeteorInfo.ShotTarget       shotTarget = _info.shotStatus.target;
        List <MeteorInfo.ShotTarget > shotTargets = _info.shotStatus.targets;

        // メテオ消した処理の開始位置
        if ( _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Default )
        {
            // 撃つ対象を決める
            MeteorItem meteor = null;
            if ( shotTarget == null )
            {
                // 抽選対象がいなかったらランダムに抽選する .. 多分無いと思うが念のため
                if ( _info.currentBricks.Count > 0 )
                {
                    // Picks random bricks until one has an item on the grid, then stores it as the
                    // shot's target.
                    do
                    {
                        MeteorBrickData brick = _info.currentBricks[UnityEngine.Random.Range(0, _info.currentBricks.Count)];
                        shotTarget = new MeteorInfo.ShotTarget( brick.x , brick.y );
                        meteor           = _itemController.GetItem( brick.x , brick.y );
                    }
                    while ( shotTarget == null || meteor == null );
                    _info.shotStatus.target = shotTarget;
                }
            }
            else
            {
                meteor = _itemController.GetItem( shotTarget.x , shotTarget.y );
            }

            // 指定された対象がいなかったら撃たない
            if ( meteor == null )
            {
                Debug.Log( "沒有找到射擊目標" );
                _clearShield.SetActive( false );
                yield break;
            }

            // A plain shot fires one ball at the chosen brick; a chance shot spreads over its
            // neighbours.
            if ( _info.shotStatus.isUseChance == false )
            {
                shotTargets.Add( shotTarget );

                Vector3 target   = meteor.transform.localPosition;
                int     shakePower = 10;
                // A brick at hp 1 shakes twice as hard, 20 against 10; every other hp keeps 10.
                switch ( meteor.meteorBrickData.hp ) //対象メテオのHPを取得
                {
                case 3:
                case 2:
                    shakePower = 10;
                    break;
                case 1:
                    shakePower = 20; 
                    break;
                }

                // SE再生処理
                if ( meteor.meteorBrickData.GetMeteorSubType() == MeteorData.MeteorSubType.Bomb )
                {
                    // A bomb plays the explosion sound in place of the break sound. A non-bomb
                    // brick above hp 1 plays no sound here.
                    Singleton<SoundManager>.Instance.PlaySE( SeId.ExplosionBomb );
                }
                else if ( meteor.meteorBrickData.hp <= 1 )
                {
                    Singleton<SoundManager>.Instance.PlaySE( SeId.StoneBreak );
                }

                yield return StartCoroutine( CoShotBall( _info.shotStatus.isCritical , _ball , target , shakePower ) );
            }
            else
            {
                // Unlike the boss version, only neighbours that hold an item become candidates.
                List <MeteorInfo.ShotTarget > candidate = new List <MeteorInfo.ShotTarget>();
                for ( int dx = -1 ; dx <= 1 ; dx++ )
                {
                    for ( int dy = -1 ; dy <= 1 ; dy++ )
                    {
                        if ( dx == 0 && dy == 0 )
                        {
                            continue;
                        }

                        int tx = dx + meteor.x;
                        int ty = dy + meteor.y;
                        if ( tx < 0 || tx >= MeteorItemController.xLength ||
                             ty < 0 || ty >= MeteorItemController.yLength
                        )
                        {
                            continue;
                        }

                        MeteorItem item = _itemController.GetItem( tx , ty );
                        if ( item != null )
                        {
                            candidate.Add( new MeteorInfo.ShotTarget( tx , ty ) );
                        }
                    }
                }
                if ( candidate.Count > 0 )
                {
                    candidate.Shuffle();
                }
                // The main target always goes first, so the first chance ball flies at it.
                candidate.Insert( 0 , shotTarget );

                if ( candidate.Count < _chanceBalls.Length )
                {
                    while ( candidate.Count < _chanceBalls.Length )
                    {
                        candidate.Add( shotTarget );
                    }
                }

                // 取れるだけ
                bool                  isFirstBomb = false;
                bool                  isFirstAnother = false;
                List <Coroutine > routines = new List <Coroutine>();
                // A candidate with no item sends no ball and adds no target, leaving that chance
                // ball unused.
                for ( int i = 0 ; i < candidate.Count && i < _chanceBalls.Length ; i++ )
                {
                    MeteorInfo.ShotTarget target      = candidate[i];
                    MeteorBall            chanceBall = _chanceBalls[i];
                    MeteorItem item   = _itemController.GetItem( target.x , target.y );
                    if ( item != null )
                    {
                        Vector3 targetPosition = item.transform.localPosition;
                        int     shakePower     = 10;
                        switch (item.meteorBrickData.hp ) //対象メテオのHPを取得
                        {
                        case 3:
                        case 2:
                            shakePower = 10;
                            break;
                        case 1:
                            shakePower = 20;
                            break;
                        }
                        routines.Add( StartCoroutine( CoShotBall( _info.shotStatus.isCritical , chanceBall , targetPosition , shakePower ) ) );

                        shotTargets.Add( target );
                    }

                    // SE再生処理
                    if ( item.meteorBrickData.GetMeteorSubType() == MeteorData.MeteorSubType.Bomb )
                    {
                        // The bomb sound plays once per shot however many bombs are hit, while the
                        // stone-break sound plays for every hit brick at hp 1 or less.
                        if ( isFirstBomb == false )
                        {
                            Singleton<SoundManager>.Instance.PlaySE( SeId.ExplosionBomb );
                            isFirstBomb = true;
                        }
                    }
                    else
                    {
                        if ( isFirstAnother == false )
                        {
                            isFirstAnother = true;
                        }
                        if ( item.meteorBrickData.hp <= 1 )
                        {
                            Singleton<SoundManager>.Instance.PlaySE( SeId.StoneBreak );
                        }
                    }
                }

                foreach ( Coroutine routine in routines )
                {
                    yield return routine;
                }
            }

            // If a dialog opened during the throw, the shot stops here with the status still
            // Default and nothing saved.
            if ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
            {
                while ( Singleton < SystemMessageManager >.Instance.isDialogOpened )
                {
                    yield return 0;
                }

                _clearShield.SetActive( false );
                yield break;
            }

            _state.SaveResumeData();
            // The count before damage is kept, so the refill stage can tell whether any brick was
            // destroyed.
            _info.shotStatus.beforeRemainCount = _itemController.remainCount;
            _info.meteorGameStatus             = MeteorInfo.MeteorGameStatus.Shot_DecideTarget;
        }

        // メテオのダメージ計算
        if ( _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Shot_DecideTarget )
        {
            _playerInstance.Play( PlayerAvatarAnimation.AnimationName.BattingSummaryReady );
            if ( shotTargets.Count > 0 )
            {
                // Targets whose brick is gone are skipped, and duplicate targets put the same item
                // into the array more than once.
                List <MeteorItem > meteors = new List <MeteorItem>();
                foreach ( MeteorInfo.ShotTarget shotTargetItem in shotTargets )
                {
                    if ( shotTargetItem != null )
                    {
                        MeteorItem item = _itemController.GetItem( shotTargetItem.x , shotTargetItem.y );
                        if ( item != null )
                        {
                            meteors.Add( item );
                        }
                    }
                }

                // Critical shots deal MeteorConst.CriticalDamage and others NormalDamage, to every
                // brick in the array.
                yield return _itemController.Damage( meteors.ToArray() , _info.shotStatus.isCritical ? MeteorConst.CriticalDamage : MeteorConst.NormalDamage );
            }

            _itemController.UpdateRemain();
            //残りの壊せるメテオの輪郭を作成
            UpdateBackgroundShadow();
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Shot_Damaged;
        }

        // 新しいメテオの配置
        if ( _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Shot_Damaged )
        {
            // An empty grid earns the clear bonus before new meteors appear.
            if ( _itemController.remainCount <= 0 )
            {
                // 破片消去クリアボーナス
                yield return StartCoroutine(CoAllClear());
            }

            // 減っていたら新しく出す
            if ( _itemController.remainCount < _info.shotStatus.beforeRemainCount )
            {
                yield return _itemController.Appearance();
            }
            _itemController.UpdateRemain();

            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Shot_Appearanced;
            _state.SaveResumeData();
        }

        // 頭目演出の開始位置
        long beforePoint = _state.meteorInfo.GetTotalPoint( EventPointType.BP );
        // beforePoint is read before the lottery, so its animations can count points up from here.
        if ( _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Shot_Appearanced )
        {
            // A positive bossTriggerCount from this shot starts a boss lottery; otherwise the
            // count is just cleared.
            if ( _info.shotStatus.bossTriggerCount > 0 )
            {
                // 頭目を倒した直後に抽選をするとドロップが500Maxになった場合回収できなくなるのを防ぐ
                if ( _info.currentDrops.Count > _info.sendableMaxBrickCount )
                {
                    // Waits for other requests, then for the callback of the full collection.
                    while ( _state.isConnecting )
                    {
                        yield return null;
                    }
                    bool isCollecting = true;
                    _controller.gameController.CollectAllDrops(() =>
                    {
                        isCollecting = false;
                    });
                    while ( isCollecting )
                    {
                        yield return null;
                    }
                }

                // 頭目抽選
                while ( _state.isConnecting )
                {
                    yield return null;
                }

                bool isLots = true;
                isError = false;
                // Success stores the drawn boss type. Failure saves resume data before handling
                // the error, so the shot can resume from Shot_Appearanced.
                MeteorLogic.BossLots( _info.shotStatus.bossTriggerCount , ( meteorType ) =>
                {
                    isLots                         = false;
                    isError                        = false;
                    _info.shotStatus.bossLotsType = meteorType;
                } , ( meta ) =>
                {
                    isError = true;
                    _state.SaveResumeData();
                    MeteorLogic.HandleError( meta );
                } );

                while ( isLots && isError == false )
                {
                    yield return null;
                }

                // On failure the shot stops with bossTriggerCount not yet cleared, so a resumed
                // shot runs the lottery again.
                if ( isError )
                {
                    _clearShield.SetActive( false );
                    yield break;
                }

                // A boss counts as drawn only when both a boss token and a user boss came back.
                if ( string.IsNullOrEmpty( _info.boss.token ) == false && _info.boss.userBoss != null )
                {
                    Debug.Log( "頭目出現" );
                    _info.shotStatus.bossLotsResult = MeteorBossShow.Result.Success;
                    // The boss is drawn but not yet started; BossStart below, or CoResumeBoss
                    // after a restart, marks it started.
                    _info.isBossStarted             = false;
                }
                else
                {
                    Debug.Log( "頭目不會出現" );
                    _info.shotStatus.bossLotsResult = MeteorBossShow.Result.Fail;
                }

                // Recorded before ShowBoss destroys the bricks, so the check below knows whether
                // the grid still held any.
                _info.shotStatus.beforeRemainCount = _itemController.remainCount;
                _info.shotStatus.bossTriggerCount  = 0;
                _info.meteorGameStatus             = MeteorInfo.MeteorGameStatus.Shot_Bosslot;
                _state.SaveResumeData();

                _background.ShadowStop();
                yield return ShowBoss();

                // A boss arriving on a grid that still had bricks destroys them all in ShowBoss.
                // Drops whose keys are in destroyedMks are removed locally, and the clear bonus
                // plays as animation only.
                if ( _info.shotStatus.bossLotsResult == MeteorBossShow.Result.Success && _info.shotStatus.beforeRemainCount > 0 )
                {
                    _info.currentDrops.RemoveAll( ( m ) =>
                    {
                        return _info.destroyedMks.Exists( ( n ) =>
                        {
                            return m.mk == n;
                        } );
                    } );

                    yield return StartCoroutine( CoAllClear( true , beforePoint ) );
                }
                else
                {
                    yield return PlayCollectAnimation( beforePoint , false , _state.meteorInfo.destroyedMks , false );
                }
                
                // A lottery during fever restarts the fever timer from now and clears the fever
                // points.
                if ( _state.meteorInfo.isStartedFever )
                {
                    _info.userEventFeverPoint.updatedAt = DateTimeUtil.Now;
                    _info.userEventFeverPoint.expiredAt = DateTimeUtil.Now.AddSeconds( _info.userEventFeverSecond );
                    _info.userEventFeverPoint.point     = 0;
                }
            }
            else
            {
                _info.shotStatus.bossTriggerCount = 0;
            }
        }

        if ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
        {
            while ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
            {
                yield return 0;
            }
            _clearShield.SetActive( false );
            yield break;
        }

        // Fever can start or end here, before a drawn boss is started.
        yield return ExecuteFever();

        // 頭目を解放できた時
        if ( _info.shotStatus.bossLotsResult == MeteorBossShow.Result.Success )
        {
            // The explanation board must close before BossStart is sent, and the boss life bar is
            // shown right away rather than after the response.
            bool isWaiting = true;
            
            MeteorScene scene = Singleton<SceneManager>.Instance.GetActiveScene<MeteorScene>();
            if ( scene != null )
            {
                isWaiting = true;
                scene.OpenExplanationBoard( () =>
                {
                    isWaiting = false;
                } );
                while ( isWaiting )
                {
                    yield return null;
                }
            }

            while ( _state.isConnecting )
            {
                yield return null;
            }
            isWaiting = true;
            MeteorLogic.BossStart(
                onSuccess: () =>
                {
                    isWaiting       = false;
                    isError         = false;
                    _info.isBossStarted = true;
                } ,
                onFailure: ( meta ) =>
                {
                    isError = true;
                    MeteorLogic.HandleError( meta );
                } );
            _controller.uiController.ShowBossLife();
            while ( isWaiting && isError == false )
            {
                yield return null;
            }

            // A failed BossStart ends the shot without moving to BossDefault.
            if ( isError )
            {
                _clearShield.SetActive( false );
                yield break;
            }
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.BossDefault;
        }
        else
        {
            // When current plus supply bricks fall below replacementBorderCount, a full collection
            // runs, which refills the bricks if no drops are left. Otherwise drops are collected
            // only once they reach the sendable limit.
            if ( _info.currentBricks.Count + _info.supplyBricks.Count < _state.meteorInfo.replacementBorderCount )
            {
                yield return CollectAllDrops();
            }
            else
            {
                if (_info.currentDrops.Count >= _state.meteorInfo.sendableMaxBrickCount)
                {
                    // Asyncで回収出来る条件を満たしている場合はSyncで回収しない
                    bool isEnableAsync = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Event_Meteor_Async_Collect);
                    if (isEnableAsync)
                    {
                        _itemController.CollectDrops(false);
                    }
                    else
                    {
                        yield return _itemController.CollectDrops();
                    }
                }
            }

            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Default;
        }

        if ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
        {
            while ( Singleton<SystemMessageManager>.Instance.isDialogOpened )
            {
                yield return 0;
            }
            _clearShield.SetActive( false );
            yield break;
        }

        _state.SaveResumeData();

        // サーバーの都合で配置が更新されていない時間があるなら待つ
        if (_info.collectSleepTime > 0.0f)
        {
            yield return WaitForSleepTime();
        }

        _clearShield.SetActive( false );
    }

    private Coroutine WaitForSleepTime()
    {
        return StartCoroutine(CoWaitForSleepTime());
    }

    private IEnumerator CoWaitForSleepTime()
    {
        // Short sleeps wait silently; only sleeps above SleepTimeDisplayLoadingThreshold show the
        // loading indicator. The sleep is cleared afterwards, so it is waited out only once.
        if (_info.collectSleepTime > MeteorConst.SleepTimeDisplayLoadingThreshold)
        {
            Singleton<LoadingManager>.Instance.DisplayLoading();
            yield return new WaitForSeconds(_info.collectSleepTime);
            Singleton<LoadingManager>.Instance.HideLoading();
        }
        else
        {
            yield return new WaitForSeconds(_info.collectSleepTime);
        }

        _info.collectSleepTime = 0.0f;
    }

    /// <summary>
    /// Hidden while the boss show plays. ShowTee turns all three parts back on, the tee ball
    /// included, whatever the ball count.
    /// </summary>
    private void HideTee()
    {
        _tee.gameObject.SetActive( false );
        _teeBall.gameObject.SetActive( false );
        _teeCircle.gameObject.SetActive( false );
    }

    private void ShowTee()
    {
        _tee.gameObject.SetActive( true );
        _teeBall.gameObject.SetActive( true );
        _teeCircle.gameObject.SetActive( true );
    }

    public Coroutine ShowBoss()
    {
        return StartCoroutine( CoShowBoss() );
    }

    /// <summary>
    /// Plays the boss lottery show with the UI and tee hidden. On success it drops the boss onto
    /// the grid while destroying every brick, plays the landing effect for the boss type, parents
    /// the boss under the item controller and shows the attack typo. On failure it just hides the
    /// boss. The BGM, UI, tee, fever background and ready pose are restored either way.
    /// </summary>
    private IEnumerator CoShowBoss()
    {
        _controller.PlayBGM(BgmId.MeteorBoss);
        HideTee();
        _controller.uiController.Hide();
        // Remembered, so the fever background comes back after the show if it was on.
        bool feverBackgroundActive = _feverBackground.activeSelf;
        _feverBackground.SetActive( false );
        _boss.gameObject.SetActive( true );
        _boss.Setup( _controller.bossAtlas , _controller.bossGlowAtlas , _info.shotStatus.bossLotsType );
        _bossShow.SetupBoss( _boss , _info.shotStatus.bossLotsType , _controller.bossAtlas );
        _bossShow.Reset();
        _bossShow.gameObject.SetActive( true );
        yield return _bossShow.Play( _playerInstance , _info.shotStatus.bossLotsResult , _info.shotStatus.bossLotsType );
        if ( _info.shotStatus.bossLotsResult == MeteorBossShow.Result.Success )
        {
            // The boss drop and the destruction of all bricks run together over DropBossTime.
            Coroutine bossDropRoutine = _bossShow.DropBoss( MeteorConst.DropBossTime );
            Coroutine blockRoutine    = _itemController.DestroyAllBricks( MeteorConst.DropBossTime , 0.0f );
            Singleton<SoundManager>.Instance.PlaySE( SeId.Land );
            yield return bossDropRoutine;
            yield return blockRoutine;
            _playerInstance.Play( PlayerAvatarAnimation.AnimationName.CoverEye );
            // Normal bosses get the large explosion and every other type gets the special impact.
            // Both fade out over 0.6 seconds and then hide themselves.
            if ( _info.shotStatus.bossLotsType == MeteorBossData.BossType.Normal )
            {
                _explosion.gameObject.SetActive( true );
                _explosion.Reset();
                yield return _explosion.Play();
                _boss.SmokeCigarette();
                _background.UpdateBossShadow( true );
                // A fresh all-false array clears the shadow under every column, since no bricks
                // remain.
                _background.UpdateShadow( new bool[ 3 ] );
                _explosion.ChangeAlpha( 0.0f , 0.6f , () =>
                {
                    _explosion.gameObject.SetActive( false );
                } );
            }
            else
            {
                _specialBossImpact.gameObject.SetActive( true );
                _specialBossImpact.Reset();
                yield return _specialBossImpact.Play();
                _boss.SmokeCigarette();
                _background.UpdateBossShadow( true );
                _background.UpdateShadow( new bool[ 3 ] );
                _specialBossImpact.ChangeAlpha( 0.0f , 0.6f , () =>
                {
                    _specialBossImpact.gameObject.SetActive( false );
                } );
            }
            // Hit effects are also placed under the item controller, so the boss and the hit
            // effects share one space.
            _boss.transform.parent     = _itemController.transform;
            _boss.transform.localScale = Vector3.one;
            _bossShow.NormalizeBossScale();
            _boss.NormalizeBossScale();
            _boss.Reflesh();

            yield return new WaitForSeconds( 1.2f );
            _bossShow.avatar.Reset();
            _bossShow.avatar.Format();
            _bossAttackTypo.gameObject.SetActive( true );
            _bossAttackTypo.Reset();
            _bossAttackTypo.Setup( _controller.bossAtlas , _info.shotStatus.bossLotsType );
            yield return _bossAttackTypo.Play();
            _bossAttackTypo.gameObject.SetActive( false );
        }
        else
        {
            // A failed lottery just hides the boss again.
            _boss.gameObject.SetActive( false );
        }

        // These restores run on both outcomes.
        _controller.PlayBGM();
        _bossShow.Reset();
        _bossShow.gameObject.SetActive( false );
        _controller.uiController.Show();
        ShowTee();
        _feverBackground.SetActive( feverBackgroundActive );
        _playerInstance.Play( PlayerAvatarAnimation.AnimationName.BattingSummaryReady );
    }

    public Coroutine ResumeBoss( OnComplete onComplete )
    {
        return StartCoroutine( CoResumeBoss( onComplete ) );
    }

    /// <summary>
    /// Brings a boss back after a resume. A boss that was drawn but never started goes through
    /// collection, the explanation board and BossStart, as after a fresh lottery. A started boss
    /// only needs its life bar shown.
    /// </summary>
    private IEnumerator CoResumeBoss( OnComplete onComplete )
    {
        bool isError     = false;
        if ( _info.isBossStarted == false )
        {
            // ダメージくらったが直前に破壊された場合
            yield return CollectAllDrops();
            bool isWaiting = true;

            MeteorScene scene = Singleton<SceneManager>.Instance.GetActiveScene<MeteorScene>();
            if ( scene != null )
            {
                isWaiting = true;
                scene.OpenExplanationBoard( () =>
                {
                    isWaiting = false;
                } );
                while ( isWaiting )
                {
                    yield return null;
                }
            }

            while ( _state.isConnecting )
            {
                yield return null;
            }
            isWaiting = true;
            MeteorLogic.BossStart(
                onSuccess: () =>
                {
                    isWaiting       = false;
                    _info.isBossStarted = true;
                } ,
                onFailure: ( meta ) =>
                {
                    isError = true;
                    MeteorLogic.HandleError(meta);
                }
            );
            _controller.uiController.ShowBossLife();
            while ( isWaiting && isError == false )
            {
                yield return null;
            }
        }
        else
        {
            _controller.uiController.ShowBossLife();
        }
        // On success the boss is placed as at the end of CoShowBoss, with its sub type taken from
        // the user boss and the fever state; the crater is hidden during fever.
        if ( isError == false )
        {
            _boss.transform.parent     = _itemController.transform;
            _boss.transform.localScale = Vector3.one;
            _boss.gameObject.SetActive( true );
            _boss.Setup( _controller.bossAtlas , _controller.bossGlowAtlas , _info.boss.userBoss.GetMeteorSubType( _info.isStartedFever ) );
            _boss.NormalizeBossScale();
            _background.UpdateBossShadow( true );
            if ( _state.meteorInfo.isStartedFever )
            {
                _background.UpdateBossCrater( false );
            }
            _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.BossDefault;
        }

        // onComplete fires on failure too, with the status left as it was.
        if ( onComplete != null )
        {
            onComplete();
        }
    }

    public Coroutine RemoveBoss()
    {
        return StartCoroutine( CoRemoveBoss() );
    }

    /// <summary>
    /// Hides the boss and its life bar, then brings in new bricks and recounts the remaining ones.
    /// </summary>
    private IEnumerator CoRemoveBoss()
    {
        _boss.gameObject.SetActive( false );
        _controller.uiController.HideBossLife();
        yield return _itemController.Appearance();
        _itemController.UpdateRemain();
    }

    // 狙いやすさを計算して候補のリストを返す
    private List <MeteorInfo.ShotTarget > GetBlurTargets( float weightTotal , int centerX , int centerY , int[ , ] blurPoint , bool ignoreExistItem = false )
    {
        // Returns candidate cells around a half-column centre, each carrying a share of
        // weightTotal.
        List <MeteorInfo.ShotTarget > shotTargets = new List <MeteorInfo.ShotTarget>();
        // Length on a two-dimensional array counts every element, so halving it gives the number
        // of offset pairs; for example, 8 / 2 = 4 for the plus shape.
        for ( int i = 0 ; i < blurPoint.Length / 2 ; i++ )
        {
            // Halves the half-column index back to a grid column. Integer division truncates
            // toward zero, so centerX 0 with offset -1 gives (0 - 1) / 2 = 0 and stays in range.
            // centerX 5 with +1 gives 3, which is skipped for an xLength of 3.
            int totalX       = (centerX + blurPoint[i,0]) / 2;
            int item         = centerY + blurPoint[i,1];
            if ( totalX < 0 || totalX >= MeteorItemController.xLength ||
                 item < 0 || item >= MeteorItemController.yLength
            )
            {
                continue;
            }
            MeteorItem meteor = _itemController.GetItem( totalX , item );
            // The first offset that lands on an item, or on any in-range cell when ignoreExistItem
            // is set, is taken and the search stops, so the list holds at most one target.
            if ( meteor != null || ignoreExistItem )
            {
                shotTargets.Add( new MeteorInfo.ShotTarget( totalX , item ) );
                break;
            }
        }

        if ( shotTargets.Count > 0 )
        {
            // The group's weight is split over the targets found; with a single target, it gets
            // the whole weight.
            float dispatchWeight = weightTotal / shotTargets.Count;
            foreach ( MeteorInfo.ShotTarget shotTarget in shotTargets )
            {
                shotTarget.SetWeight( dispatchWeight );
            }
        }

        return shotTargets;
    }

    public void UpdateInfo()
    {
        // Runs only while the game state is None. ExecuteFever is started without waiting, and
        // only from a default status with no dialog open; then a boss may be killed or sent off.
        if ( _state != null && _state.gameState == MeteorState.GameState.None )
        {
            UpdateBackgroundSky( _state.teamEventFever.level );

            if ( _state != null && _info.IsGameStatusDefault() && Singleton<SystemMessageManager>.Instance.isDialogOpened == false )
            {
                ExecuteFever();
            }

            CheckAndEscapeBoss();
        }
    }

    public void CheckAndEscapeBoss( OnComplete onComplete = null )
    {
        // 画面中に頭目がいて盤面情報が更新されたら盤面を終了させる
        if ( _state != null && _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.BossDefault && _info.boss.userBoss != null && _isRequestBossEscape == false && Singleton<SystemMessageManager>.Instance.isDialogOpened == false )
        {
            // A boss with no life left is killed and an expired one escapes; in both cases
            // onComplete waits for that flow. In every other case it fires at once.
            if (_info.boss.userBoss.remainLife <= 0)
            {
                KillBoss
                (
                    () =>
                    {
                        if ( onComplete != null )
                        {
                            onComplete();
                        }
                    }
                );
                return;
            }
            else if ( _info.boss.userBoss.IsExpired() )
            {
                EscapeBoss( () =>
                {
                    if ( onComplete != null )
                    {
                        onComplete();
                    }
                } );
                return;
            }
        }
        if ( onComplete != null )
        {
            onComplete();
        }
    }

    // 補充処理
    private Coroutine Supply(OnComplete onComplete = null)
    {
        return StartCoroutine(CoSupply(onComplete));
    }

    /// <summary>
    /// Refills bricks under the loading indicator and the shield, marking the status as Supply
    /// until a callback steps it back.
    /// </summary>
    private IEnumerator CoSupply(OnComplete onComplete = null)
    {
        Singleton<LoadingManager>.Instance.DisplayLoading();
        Singleton<ShieldManager>.Instance.DisplayClearShield();
        // The wait below ends once the status is no longer Supply. OnSupply and both failure
        // handlers call GameStatusBack for this.
        _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.Supply;
        while ( _state.isConnecting )
        {
            yield return null;
        }

        // Boss games refill through BossSupply, all others through Supply.
        if ( _info.boss.userBoss != null )
        {
            MeteorLogic.BossSupply(OnSupply, (Metadata meta) =>
            {
                _info.GameStatusBack();
            }, true, null);
        }
        else
        {
            MeteorLogic.Supply(OnSupply, (Metadata meta) =>
            {
                _info.GameStatusBack();
            }, true, null);
        }
        while ( _info.meteorGameStatus == MeteorInfo.MeteorGameStatus.Supply )
        {
            yield return 0;
        }

        if ( onComplete != null )
        {
            onComplete();
        }

        Singleton<ShieldManager>.Instance.HideClearShield();
        Singleton<LoadingManager>.Instance.HideLoading();
    }

    private Coroutine ExecuteFever()
    {
        return StartCoroutine(CoExecuteFever());
    }

    /// <summary>
    /// Starts fever when it can start, ends it once it has expired, and plays the team fever max
    /// animation once. Each step is awaited in turn.
    /// </summary>
    private IEnumerator CoExecuteFever()
    {
        if ( _state != null )
        {
            if ( _info.isStartedFever == false && _info.CanStartFever() )
            {
                // The expiry is set both before and after the start animation, so the fever length
                // counts from when play resumes.
                _info.isStartedFever = true;
                if ( _info.boss.userBoss != null )
                {
                    _background.UpdateBossCrater( false );
                }
                _info.userEventFeverPoint.updatedAt = DateTimeUtil.Now;
                _info.userEventFeverPoint.expiredAt = DateTimeUtil.Now.AddSeconds( _info.userEventFeverSecond );
                yield return StartCoroutine( CoStartFever() );
                _info.userEventFeverPoint.updatedAt = DateTimeUtil.Now;
                _info.userEventFeverPoint.expiredAt = DateTimeUtil.Now.AddSeconds( _info.userEventFeverSecond );
                _info.userEventFeverPoint.point     = 0;
                _controller.PlayBGM();
            }
            // Also checked right after a start, so a fever can end in the same call.
            if ( _info.isStartedFever && _info.userEventFeverPoint.IsExpired() )
            {
                _info.isStartedFever = false;
                if ( _info.boss.userBoss != null )
                {
                    _background.UpdateBossCrater( true );
                }
                yield return StartCoroutine( CoEndFever() );
                _controller.PlayBGM();
            }
            // CoShowBossFeverMaxAnimation sets isTeamEventFevered, so later calls skip this.
            if ( _state.IsTeamFeverMax() && _state.isTeamEventFevered == false )
            {
                yield return StartCoroutine( CoShowBossFeverMaxAnimation() );
            }
        }
    }

    /// <summary>
    /// Pauses play under DirectActions, collects all drops, runs the gauge, item and typo
    /// animations, then resumes and steps the status back.
    /// </summary>
    private IEnumerator CoStartFever()
    {
        Singleton < ShieldManager >.Instance.DisplayClearShield();
        _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.DirectActions;
        _controller.Pause();
        _feverBackground.SetActive( true );
        // Drops are collected before the bricks switch to their fever look.
        yield return CollectAllDrops();
        bool isStartFeverGauge = true;
        _controller.uiController.StartFever( () =>
        {
            isStartFeverGauge = false;
        } );
        while ( isStartFeverGauge )
        {
            yield return 0;
        }
        yield return _itemController.StartFever();
        _feverTypo.gameObject.SetActive( true );
        _feverTypo.Reset();
        yield return _feverTypo.Play();
        _feverTypo.gameObject.SetActive( false );
        _controller.Resume();
        _info.GameStatusBack();

        Singleton<ShieldManager>.Instance.HideClearShield();
    }

    private IEnumerator CoEndFever()
    {
        Singleton<ShieldManager>.Instance.DisplayClearShield();
        _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.DirectActions;
        _controller.Pause();
        _feverBackground.SetActive( false );

        // Fever points are cleared before the drops are collected and the bricks leave fever.
        _info.userEventFeverPoint.point = 0;
        yield return CollectAllDrops();
        yield return _itemController.EndFever();
        _controller.uiController.EndFever();
        _controller.Resume();
        _info.GameStatusBack();

        Singleton<ShieldManager>.Instance.HideClearShield();
    }

    public IEnumerator CoShowBossFeverMaxAnimation()
    {
        Singleton <ShieldManager >.Instance.DisplayClearShield();
        _info.meteorGameStatus = MeteorInfo.MeteorGameStatus.DirectActions;
        _controller.Pause();
        _state.isTeamEventFevered = true;
        _controller.uiController.DisplayTeamEventFever();

        bool isShowing = true;
        _bossWarningTxt.gameObject.SetActive( true );
        _bossWarningTxt.Show( () =>
        {
            isShowing = false;
        } );
        while ( isShowing )
        {
            yield return null;
        }

        _bossWarningTxt.gameObject.SetActive( false );

        _controller.Resume();
        _info.GameStatusBack();

        Singleton < ShieldManager >.Instance.HideClearShield();
    }

    /// <summary>
    /// Success handler for both supply requests. Its arguments are unused; it only steps the status
    /// back, which releases the Supply waits in CoSupply and CoShot.
    /// </summary>
    private void OnSupply( long beforePoint , bool reinitRequired , List <long > destroyed, bool isSkip)
    {
        _info.GameStatusBack();
    }

    /// <summary>
    /// Takes a pooled normal or critical effect and plays it at the position under the item
    /// controller. It then resets the effect and returns it to the pool of its own type; the cast
    /// matches because the same flag chose the pool.
    /// </summary>
    private IEnumerator CoPlayHitEffect( bool isCritical , Vector3 position , int shakePower )
    {
        shake.Shake( shakePower , null , 0.1f );
        MeteorEffectBase hitEffect = null;

        if ( isCritical )
        {
            hitEffect = Singleton<PoolingManager>.Instance.GetPoolingObject<MeteorEffectHitCritical>();
        }
        else
        {
            hitEffect = Singleton<PoolingManager>.Instance.GetPoolingObject<MeteorEffectHit>();
        }
        hitEffect.transform.parent        = _itemController.transform;
        hitEffect.transform.localScale    = Vector3.one;
        hitEffect.transform.localPosition = position;
        hitEffect.gameObject.SetActive( true );

        yield return hitEffect.Play();

        hitEffect.gameObject.SetActive( false );
        hitEffect.Reset();

        if ( isCritical )
        {
            Singleton<PoolingManager>.Instance.ReleasePoolingObject<MeteorEffectHitCritical>( (MeteorEffectHitCritical)hitEffect );
        }
        else
        {
            Singleton<PoolingManager>.Instance.ReleasePoolingObject<MeteorEffectHit>( (MeteorEffectHit)hitEffect );
        }
    }

    private void UpdateBackgroundShadow()
    {
        // A column casts a shadow when any of its cells holds an item; empty columns clear theirs.
        bool[] hasShadow = new bool[MeteorItemController.xLength];
        for ( int x = 0 ; x < MeteorItemController.xLength ; x++ )
        {
            hasShadow[x] = false;
            for ( int y = 0 ; y < MeteorItemController.yLength ; y++ )
            {
                MeteorItem item = _itemController.GetItem( x , y );
                if ( item != null )
                {
                    hasShadow[x] = true;
                    break;
                }
            }
        }
        _background.UpdateShadow( hasShadow );
    }

    /// <summary>
    /// Passes the team fever level to the background, the boss show and the special impact effect,
    /// so all three match.
    /// </summary>
    public void UpdateBackgroundSky( TeamEventFeverPointDetailData.Level level )
    {
        _background.UpdateTeamFever( level );
        _bossShow.UpdateTeamFever( level );
        _specialBossImpact.UpdateTeamFever( level );
    }

    /// <summary>
    /// Callback with no arguments, used by the collect, boss and supply flows.
    /// </summary>
    public delegate void OnComplete();
}
