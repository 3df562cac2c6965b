/*
 * Stages a repeating game of catch between two avatars. Setup parents each avatar at the origin of
 * its container with unit scale, sets its facing, plays Stand and registers for scene-change
 * notification. Play picks the first thrower at random and starts one throw after a short random
 * delay. CoAvatarAnimation runs a single throw (wind-up, release with the ball clip, then a catch
 * or jump catch), and LoopAnimation swaps roles and starts the next throw for as long as the
 * object is active in the hierarchy. A scene change stops the chain, and Format also releases both
 * avatars.
 */
using UnityEngine;
using System.Collections;

public class CatchBallPairAnimation : Beltelio.Scene.BaseScript {
    #region members
    [SerializeField]
    private GameObject _avatarContainer1;

    [SerializeField]
    private GameObject _avatarContainer2;

    [SerializeField]
    private BaseAvatarAnimation.Direction _avatar1Direction;

    [SerializeField]
    private BaseAvatarAnimation.Direction _avatar2Direction;

    /// <summary>
    /// Member names are turned into strings with ToString and passed to Animation.Play, so each one
    /// must match a clip name on _ballLineAnimation exactly.
    /// </summary>
    public enum BallAnimationType {
        GroundCatchBallRightAnimation,
        GroundCatchBallLeftAnimation,
    }

    [SerializeField]
    private Animation _ballLineAnimation;

    private PlayerAvatarAnimation _avatar1;

    private PlayerAvatarAnimation _avatar2;

    private PlayerAvatarAnimation _pitchingAvatar;

    private PlayerAvatarAnimation _catchingAvatar;

    private string _currentBallAnimation;
    #endregion

    /// <summary>
    /// Unregisters and stops the throw chain before releasing the avatars, so no running coroutine
    /// calls Play on a released avatar.
    /// </summary>
    public override void Format(){
        SceneManager.Instance.RemoveOnStartChangeScene(onStartChangeScene);
        StopAllCoroutines();
        if( _avatar1 != null ){
            _avatar1.Release();
        }
        if( _avatar2 != null ){
            _avatar2.Release();
        }
        base.Format();
    }

    /// <summary>
    /// Halts the throw chain when a scene change begins but keeps the avatars; releasing them is
    /// left to Format.
    /// </summary>
    private void onStartChangeScene() {
        SceneManager.Instance.RemoveOnStartChangeScene(onStartChangeScene);
        StopAllCoroutines();
    }

    /// <summary>
    /// Must run before Play, because Play and the coroutines use _avatar1 and _avatar2 directly;
    /// this registration is undone by onStartChangeScene or Format.
    /// </summary>
    public void Setup(PlayerAvatarAnimation avatar1, PlayerAvatarAnimation avatar2) {
        SceneManager.Instance.AddOnStartChangeScene(onStartChangeScene);
        _avatar1 = avatar1;
        _avatar2 = avatar2;
        _avatar1.transform.parent = _avatarContainer1.transform;
        _avatar1.transform.localPosition = Vector3.zero;
        _avatar1.transform.localScale = Vector3.one;
        _avatar1.direction = _avatar1Direction;
        _avatar1.Play(PlayerAvatarAnimation.AnimationName.Stand);

        _avatar2.transform.parent = _avatarContainer2.transform;
        _avatar2.transform.localPosition = Vector3.zero;
        _avatar2.transform.localScale = Vector3.one;
        _avatar2.direction = _avatar2Direction;
        _avatar2.Play(PlayerAvatarAnimation.AnimationName.Stand);
    }

    public void Play() {
        // The integer Range excludes its upper bound, so this yields 0 or 1 with equal chance;
        // avatar1 throwing pairs with the Left ball clip, the same pairing LoopAnimation uses.
        if (Random.Range(0, 2) == 0) {
            _pitchingAvatar = _avatar1;
            _catchingAvatar = _avatar2;
            _currentBallAnimation = BallAnimationType.GroundCatchBallLeftAnimation.ToString();
        } else {
            _pitchingAvatar = _avatar2;
            _catchingAvatar = _avatar1;
            _currentBallAnimation = BallAnimationType.GroundCatchBallRightAnimation.ToString();
        }

        StartCoroutine(CoWaitStart());
    }

    private IEnumerator CoWaitStart() {
        // The float Range waits anywhere from 0 to 0.6 seconds before the first throw begins.
        yield return new WaitForSeconds(Random.Range(0f, 0.6f));
        StartCoroutine(CoAvatarAnimation());
    }

    /// <summary>
    /// Roles flip relative to the current pitcher, so throws alternate between the avatars; when
    /// the object is inactive in the hierarchy nothing is started and the chain ends.
    /// </summary>
    private void LoopAnimation() {
        if (this.gameObject.activeInHierarchy) {
            if (_pitchingAvatar == _avatar1) {
                _pitchingAvatar = _avatar2;
                _catchingAvatar = _avatar1;
                _currentBallAnimation = BallAnimationType.GroundCatchBallRightAnimation.ToString();
            } else {
                _pitchingAvatar = _avatar1;
                _catchingAvatar = _avatar2;
                _currentBallAnimation = BallAnimationType.GroundCatchBallLeftAnimation.ToString();
            }
            StartCoroutine(CoAvatarAnimation());
        }
    }

    /// <summary>
    /// Each Play call is guarded by activeInHierarchy, while the wait loops poll isPlaying once per
    /// frame until the current clip finishes.
    /// </summary>
    private IEnumerator CoAvatarAnimation() {
        if (this.gameObject.activeInHierarchy) {
            _pitchingAvatar.Play(PlayerAvatarAnimation.AnimationName.PitchingReady);
        }
        while(_pitchingAvatar.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        if (this.gameObject.activeInHierarchy) {
            _pitchingAvatar.Play(PlayerAvatarAnimation.AnimationName.GroundPitchingAfter);
        }

        if (this.gameObject.activeInHierarchy) {
            // The ball line object is shown only for its clip and is hidden again once the clip
            // has stopped.
            _ballLineAnimation.gameObject.SetActive(true);
            _ballLineAnimation.Play(_currentBallAnimation);
            _catchingAvatar.Play(PlayerAvatarAnimation.AnimationName.GroundCatchingWait);
        }
        // The catcher keeps its waiting pose until the ball clip ends.
        while (_ballLineAnimation.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        _ballLineAnimation.gameObject.SetActive(false);

        if (this.gameObject.activeInHierarchy) {
            //ジャンプする振る舞い
            if (Random.Range(0f, 1f) < 0.2f) {
                _catchingAvatar.Play(PlayerAvatarAnimation.AnimationName.GroundCatchingJump);
            } else {
                _catchingAvatar.Play(PlayerAvatarAnimation.AnimationName.GroundCatching);
            }
        }

        // After a pause of 0.5 to 1 second, LoopAnimation starts a fresh coroutine and this one
        // returns, so throws chain one after another instead of nesting.
        yield return new WaitForSeconds(Random.Range(0.5f, 1f));
        LoopAnimation();
    }
}
