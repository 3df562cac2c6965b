/*
 * Runs one ability-up training cut-in from intro to score hand-off. Setup stores the callbacks and
 * scoring inputs, fetches pooled avatars and enables the one animation controller that matches the
 * ability type. Play then drives a chain of coroutines: intro animation, start tap, timing gauge
 * loop, result animation, score display and the fly-in to the ability gauge. The steps hand off
 * through boolean flags that callbacks set and loops poll each frame. Setup must run before Play,
 * because the chain reads the controller, avatars and flags that Setup stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Models.Data;
using Beltelio;
using Obtero.Service;

public class AbilityGaugeAnimationManager : Beltelio.Scene.BaseScript
{
    //アバターアニメーションコントローラ
    [SerializeField] AbilityUpAnimationController _breakingBall;
    [SerializeField] AbilityUpAnimationController _control;
    [SerializeField] AbilityUpAnimationController _fielding;
    [SerializeField] AbilityUpAnimationController _meet;
    [SerializeField] AbilityUpAnimationController _run;
    [SerializeField] AbilityUpAnimationController _power;
    [SerializeField] AbilityUpAnimationController _velocity;
    //Gauge
    [SerializeField] AbilityTimingGauge _guage;
    //UI
    [SerializeField] AbilityGaugeUI _ui;
    public AbilityGaugeUI ui { get { return _ui; } }
    public AbilityTimingGauge guage { get { return _guage; } }
    [SerializeField] AbilityUpCutinController _cutin;
    //アバターPrefab
    [SerializeField] PlayerAvatarAnimation _playerPrefab;
    [SerializeField] MobAvatarAnimation _mobPrefab;
    //Motion
    [SerializeField] MotionObject _shakeMotionContainer;
    [SerializeField] UIPanel _motionPanel;
    //AbilityUpRoot
    [SerializeField] AbilityUpIgnoreTimeScale _ignoreTimeScale;
    //アバター
    private PlayerAvatarAnimation _player;
    /// <summary>
    /// Second player avatar; it is only taken from the pool here and not set up with data, and it
    /// is released with the others at the end.
    /// </summary>
    private PlayerAvatarAnimation _another;
    private MobAvatarAnimation _mob;
    //Ability
    private UserFacilityLargeData _facilityData;

    private AbilityType _abilityType;

    private AbilityUpSceneBase.ResultType _resultType;

    public delegate void OnCompleteDelegate();
    public delegate void OnFireHitDelegate();
    public delegate void OnTimingTapDalegate(int point);

    private PracticeController _practiceController;
    
    private AbilityUpAnimationController _currentAnimationController;
    //PairPlayer
    private PairTrainingPlayerData _pairTrainingData;
    /// <summary>
    /// Fallback gauge values, used for scoring only when no facility data is given.
    /// </summary>
    private int[] _points;
    private bool _isTutorial;
    /// <summary>
    /// Whether the team has a band, read once per Setup; it changes how the gauge is shown and how
    /// the score is computed.
    /// </summary>
    private bool _isBand;

    #region Callback

    private OnTimingTapDalegate _onTimingTapCallback;
    private OnCompleteDelegate _onCompleteCallback;
    private OnFireHitDelegate _onFireHitCallback;

    #endregion

    #region Setup
    
    /// <summary>
    /// Must be called before Play. Every controller is hidden first, so after a repeat Setup only
    /// the one for the new ability type is active.
    /// </summary>
    public void Setup(PracticeController practiceController, int[] points, AbilityType abilityType, UserFacilityLargeData facility, PairTrainingPlayerData pairPlayerData, bool isTutorial, OnTimingTapDalegate onTimingTapCallback, OnFireHitDelegate onFireHitCallback, OnCompleteDelegate onCompleteCallback)
    {
        _practiceController = practiceController;

        _onTimingTapCallback = onTimingTapCallback;
        _onFireHitCallback = onFireHitCallback;
        _onCompleteCallback = onCompleteCallback;

        _facilityData = facility;
        _points = points;
        _isTutorial = isTutorial;

        _pairTrainingData = pairPlayerData;
        _abilityType = abilityType;
        
        // Avatars have to exist before they are handed to the chosen controller a few lines below.
        SetupAvatars();
        //能力種類毎に非表示化
        _breakingBall.gameObject.SetActive(false);
        _control.gameObject.SetActive(false);
		_fielding.gameObject.SetActive(false);
		_meet.gameObject.SetActive(false);
		_power.gameObject.SetActive(false);
		_run.gameObject.SetActive(false);
		_velocity.gameObject.SetActive(false);
		//Motionは非表示化
        _motionPanel.gameObject.SetActive(false);

        //能力種類を設定
        switch (abilityType)
        {
            // abilityType must be one of these seven values; any other leaves the controller unset
            // (null on the first call), and enabling it below then throws.
            case AbilityType.BreakingBall:
                _currentAnimationController = _breakingBall;
                break;
            case AbilityType.Control:
                _currentAnimationController = _control;
                break;
            case AbilityType.Fielding:
                _currentAnimationController = _fielding;
                break;
            case AbilityType.Meet:
                _currentAnimationController = _meet;
                break;
            case AbilityType.Power:
                _currentAnimationController = _power;
                break;
            case AbilityType.Run:
                _currentAnimationController = _run;
                break;
            case AbilityType.Velocity:
                _currentAnimationController = _velocity;
                break;
        }
        //能力種類毎にアニメーションコントローラを表示及びアバター設定
        _currentAnimationController.gameObject.SetActive(true);
        // The controller plays its animations on these avatars, so all three are assigned on every
        // Setup.
        _currentAnimationController.player = _player;
        _currentAnimationController.another = _another;
        _currentAnimationController.mob = _mob;
        //UI
        _ui.gameObject.SetActive(true);        
        _ui.Setup(facility, pairPlayerData, abilityType);
        
        //カットイン
        _cutin.Setup(_practiceController);

        // Band state comes from the current practice state rather than from a parameter.
        var state = PracticeServiceGenerated.New().GetState();
        _isBand = state.HasTeamBand();
    }

    /// <summary>
    /// The null checks make repeated calls reuse the same avatars. A player pool of three is
    /// created only if none exists. Only the main player is set up, with the current practice
    /// player's data in the normal costume.
    /// </summary>
    public void SetupAvatars()
    {
        //avatar初期化
        if (_player == null)
        {
            if (!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
            {
                Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(_playerPrefab, 3);
            }
            var playerData = PracticeServiceGenerated.New().GetState().player;
            var data = PlayerAvatarAnimationData.Create<PlayerLargeData>(playerData, PlayerAvatarAnimationData.CostumeType.Normal);
            _player = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
            _player.SetUp(data);
        }
        if (_another == null)
        {
            _another = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }
        
        // A mob pool of one object is created only when none exists yet.
        if (!Singleton<PoolingManager>.Instance.IsPooling<MobAvatarAnimation>())
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<MobAvatarAnimation>(_mobPrefab, 1);
        }
        if (_mob == null)
        {
            _mob = Singleton<PoolingManager>.Instance.GetPoolingObject<MobAvatarAnimation>();
        }
    }

    #endregion
    #region Play

    /// <summary>
    /// Opens the cut-in and hides the practice footer and sub-header, which are shown again only at
    /// the end of CoLoopTap. It then cross-fades to the intro BGM and starts the animation chain.
    /// </summary>
    public void Play()
    {
        _cutin.Open();

        if (_practiceController != null)
        {
            _practiceController.HideFooterUI();
            _practiceController.HideSubHeader();
        }

        //bgmの再生
        //再生中のbgmから新しいbgmに差し替えます
        Singleton<SoundManager>.Instance.Crossfade(BgmId.PracticeStatusUpIntroduction, 0.3f);
        //地獄のアニメループが始まります
        StartCoroutine(CoPlayAnimation());
    }

    /// <summary>
    /// Intro animation, then the text, then the tap area after 0.5 seconds. If the tap area is
    /// still active 2 seconds later, the loop starts by itself.
    /// </summary>
    private IEnumerator CoPlayAnimation()
    {
        //アニメーション開始
        yield return _currentAnimationController.Play();
        _motionPanel.gameObject.SetActive(true);
        //テキスト
        _ui.Play();
        yield return new WaitForSeconds(0.5f);

        _ui.ActiveTapArea();

        yield return new WaitForSeconds(2f);

        // StartTap deactivates the tap area, so if it has already run this check fails and the
        // loop is not started twice.
        if (_ui.isStartActive)
            StartTap();
    }

    /// <summary>
    /// Public so a tap can start the loop before the automatic timeout.
    /// </summary>
    public void StartTap()
    {
        _motionPanel.gameObject.SetActive(false);

        _ui.isStartActive = false;

        //テキスト画像を差し替え
        _ui.StartAnimation();

        // Queues the gauge BGM to follow the intro BGM; LoopTap cancels this queue.
        Singleton<SoundManager>.Instance.NextBGM(BgmId.PracticeStatusUpGauge);
        StartCoroutine(CoLoopReady());
    }
    #endregion

    #region メイン

    //メイン------------------------------------------------
	/// <summary>
	/// メイン
	/// ループ可能
	/// </summary>
	/// <returns>The loop ready.</returns>
    private IEnumerator CoLoopReady()
    {
        // The gauge appears only after the controller's start animation finishes, and it starts
        // moving 0.1 seconds later.
        yield return _currentAnimationController.StartAnimation();
        _guage.Show(_isBand);
        yield return new WaitForSeconds(0.1f); 
        
        if (!_isTutorial)
        {//通常ループ
            //大きなFrame
            _ui.LoopReady(false);
            _guage.Play(false);
        }
        else
        {//tutorial
                //大きなFrame
                _ui.LoopReady(true);
            // In the tutorial the gauge runs with a completion callback that triggers LoopTap
            // through the time-scale-independent runner instead of waiting for a player tap.
            _guage.Play(true, () =>
            {
                _ignoreTimeScale.PlayIgnoreTimeScale(LoopTap);
                
            });
        }
        
    }
    #endregion
    #region Loop

    //Loop------------------------------------------------

	public void LoopTap()
	{
        // Cancels any queued BGM and any running crossfade before fading out over 0.3 seconds, so
        // the music stops while the result plays.
        Singleton<SoundManager>.Instance.CancelNextBGM();
        Singleton<SoundManager>.Instance.BreakCrossFade();
        Singleton<SoundManager>.Instance.StopFade(0.3f);
        
        //UIアニメ開始
        StartCoroutine(CoLoopTap());
	}
	private IEnumerator CoLoopTap()
	{
		// Stops the gauge and takes the percent it reached, which drives the score.
		var percent = _ui.GaugeStop();

        _shakeMotionContainer.Setup();

        int[] abilityGauges;
		//スコアー計算
		if (_facilityData == null)
		{
			// Without facility data the points given to Setup are scored; otherwise the facility
			// effect's gauges are used.
			abilityGauges = _points;
		}
		else
		{
			var cacuW = _facilityData.GetFacilityEffect ();
			abilityGauges = cacuW.abilityGauges.ToArray ();
		}
        var scoreParam = AbilityUpScore.GetScore(percent, abilityGauges, _pairTrainingData, _isBand);

        // A Band result with the gauge short of full is animated up to full and then treated as
        // Excellent. For example, percent 0.93 with a Band result adjusts the gauge to 1 and sets
        // Excellent. At percent 1 or more the Band result is kept.
        if (scoreParam.resultType == AbilityUpSceneBase.ResultType.Band && percent < 1f)
        {
            float adjustNumber = 1f;
            yield return _guage.Adjust(adjustNumber);

            _resultType = AbilityUpSceneBase.ResultType.Excellent;
        }
        else
        {
            _resultType = scoreParam.resultType;
        }

        if (_resultType == AbilityUpSceneBase.ResultType.Excellent)
        {
            // Excellent results are counted on the shared practice state.
            PracticeServiceGenerated.New().GetState().excellentCount++;
        }

        // These flags are set by the result animation's midpoint and end callbacks and polled each
        // frame below.
        bool isStart = false;
        bool showScore = false;

        _motionPanel.gameObject.SetActive(true);

        //障子アニメ再生
        StartCoroutine(_ui.CoChangeAnimation());
        //アバターのリザルトアニメーション再生
        StartCoroutine(_currentAnimationController.ResultAnimation(_resultType,
            (() =>
            {//アニメ遷移中間に発火
                isStart = true;

            }), 
            (() =>
            {//アニメ遷移終了に発火
                showScore = true;
            })));
        // The text switch waits for the midpoint of the transition so it lands during the
        // animation.
        while (!isStart)
        {
            yield return new WaitForEndOfFrame();
        }
        //テキストとFrame、Tapエリア非表示
        _ui.ResultAnimaton(_resultType);
		
        // The score is shown only after the avatar result animation has ended.
        while (!showScore)
        {
            yield return new WaitForEndOfFrame();
        }
		//スコアー計算して表示
        yield return _ui.ScoreAnimation(scoreParam.point, scoreParam.pairBonus);
		//演出(ちょっとウェイト)
		yield return new WaitForSeconds(0.3f);
		
		//演出(スコアが最後まで表示されるようにするため)
        _cutin.Close();
		//Hide
		_ui.Hide();
        _ui.HideTextIcon();
        _guage.Hide();
		yield return new WaitForSeconds(0.2f);
        
		//演出が終わるまで待つ
		//ゲージに入る演出を開始
		bool intoAbilityGaugeComplete = false;
		// The total reported is point plus pair bonus, e.g. 30 and 5 give 35. The tap callback
		// fires before the fire-hit callback, and the loop below waits until both have run.
		_ui.IntoAbilityGauge(_abilityType, () =>
                {
                    if (_onTimingTapCallback != null)
                    {
                        _onTimingTapCallback(scoreParam.point + scoreParam.pairBonus);
                    }
                    if (_onFireHitCallback != null)            
                    {
                        _onFireHitCallback();
                    }

                    intoAbilityGaugeComplete = true;
                });    
        while (!intoAbilityGaugeComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        //待機BGMに戻す
        Singleton<SoundManager>.Instance.BreakStopFade();
        Singleton<SoundManager>.Instance.PlayBGM(BgmId.Practice);

        _ui.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        if (_practiceController != null)
        {
            _practiceController.ShowFooterUI();
            _practiceController.ShowSubHeader();
        }

        _currentAnimationController.gameObject.SetActive(false);
        _motionPanel.gameObject.SetActive(false);

        // Bone animations are released before the completion callback, so the caller gets avatars
        // that are no longer animated by this cut-in.
        _player.ReleaseBoneAnimation();
        _another.ReleaseBoneAnimation();
        _mob.ReleaseBoneAnimation();

        // Completion is signalled last, after all UI has been hidden and the practice UI restored.
        if (_onCompleteCallback != null)
        {
            _onCompleteCallback();
        }
    }
    #endregion
}
