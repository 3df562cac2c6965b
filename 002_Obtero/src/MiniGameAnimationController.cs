/*
 * Base for the mini-game's animation controllers. It holds the shared state and the setup
 * callback, and it gives neutral defaults that subclasses override for result types, scores,
 * avatars and backgrounds. Setup must run before the score getters or CalculateDamage, because
 * they read the state it loads. Subclasses call SetupComplete when their own setup ends.
 */
using UnityEngine;
using System.Collections;
using static Obtero.Const;
using Obtero.Models.State;

public class MiniGameAnimationController : Beltelio.Scene.BaseScript {

    public delegate void OnCompleteDelegate();

    public enum ActionResultType {
        None,
        Miss,
        HitLeft,
        HitCenter,
        HitRight,
        HomerunLeft,
        HomerunCenter,
        HomerunRight,
        Ball,
        StrikeExcellent,
        StrikeGood,
        Good,
        Excellent,
        PrecisionHomerunLeft,
        PrecisionHomerunCenter,
        PrecisionHomerunRight,
        MissHit,
        WeakHomerunLeft,
        WeakHomerunCenter,
        WeakHomerunRight
    }

    [SerializeField]
    protected Transform _animationContainer;
    [SerializeField]
    protected LineRadiationObject _line;

    protected MiniGameState _state;

    protected OnCompleteDelegate _onSetupComplete;
    protected OnCompleteDelegate _onComplete;

    public virtual ActionResultType actionResultType {
        get {
            return ActionResultType.None;
        }
    }

    public virtual MiniGameCutin.ResultType resultType {
        get {
            return MiniGameCutin.ResultType.None;
        }
    }

    public virtual bool isPlaying {
        get { return false; }
    }

    protected virtual MiniGameBackGround _bgAnimation {
        get { return null; }
    }

    protected virtual MiniGameAvatar _avatarAnimation {
        get { return null; }
    }

    #region Public

    /// <summary>
    /// Only stores the callback and loads state; it does not call SetupComplete itself.
    /// </summary>
    public virtual void Setup(MiniGameUIController uiController, MiniGameController controller, OnCompleteDelegate onSetupComplete) {
        _onSetupComplete = onSetupComplete;

        _state = MiniGameHelper.GetMiniGameState();
    }

    protected virtual void SetupComplete() {
        if (_onSetupComplete != null) {
            _onSetupComplete();
        }
    }

    public virtual void ResetResultType() {
    }

    public virtual int GetScore() {
        return 0;
    }

    /// <summary>
    /// Reads the state loaded in Setup, so calling it before Setup throws on the null state.
    /// </summary>
    public virtual int GetExcellentScore() {
        return _state.miniGame.pointExcellent;
    }

    public virtual int GetGoodScore() {
        return _state.miniGame.pointGood;
    }

    public virtual IEnumerator CoShowWin(bool isBoss = false) {
        yield return null;
    }

    /// <summary>
    /// Interpolates between two point thresholds by rate and rounds up. Excellent runs from
    /// pointGood to pointExcellent, Good from pointMiss to pointGood, and any other result from
    /// half of pointMiss to pointMiss. With pointGood 100, pointExcellent 150 and rate 0.5,
    /// Excellent gives ceil(100 + 50 × 0.5) = 125. With pointMiss 40 and rate 0.3, Good gives
    /// ceil(40 + 60 × 0.3) = 58.
    /// </summary>
    protected int CalculateDamage(float rate, MiniGameCutin.ResultType resultType) {
        int damage;
        switch (resultType) {
            case MiniGameCutin.ResultType.Excellent:
                var exDiff = _state.miniGame.pointExcellent - _state.miniGame.pointGood;
                damage = Mathf.CeilToInt(_state.miniGame.pointGood + exDiff * rate);
                break;
            case MiniGameCutin.ResultType.Good:
                var goodDiff = _state.miniGame.pointGood - _state.miniGame.pointMiss;
                damage = Mathf.CeilToInt(_state.miniGame.pointMiss + goodDiff * rate);
                break;
            default:
                var half = _state.miniGame.pointMiss / 2;
                damage = Mathf.CeilToInt(half + half * rate);
                break;
        }
        return damage;
    }

    public virtual System.Collections.Generic.List<PlayerAvatarAnimation> GetAvatarList() {
        return null;
    }

    /// <summary>
    /// Puts the container's rotation back to identity, and resets the avatar and background only
    /// when a subclass supplies them.
    /// </summary>
    public virtual void Reset() {
        _animationContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);

        if (_avatarAnimation != null) {
            _avatarAnimation.Reset();
        }

        if (_bgAnimation != null) {
            _bgAnimation.Reset();
        }
    }

    #endregion
}
