/*
 * Plays a back-home cut-in: two pooled player avatars, a defender and a runner, slide in from
 * opposite sides, thunder bars meet in the middle, a text appears, and the top and bottom frames
 * close over the scene. Setup must run before Play, because it creates the avatar list that the
 * coroutine walks and resets every moving part to its start position. Play stores the callback and
 * starts CoPlayAnimation, which paces the timeline with WaitForSeconds while Move launches HOTween
 * position tweens that it does not wait on. At the end the callback runs once and both avatars are
 * released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Beltelio.Scene;

using static Obtero.Const;
using Obtero.Models.Data;

public class BackhomeAnimation : BaseScript
{
    public delegate void OnBaseGameAnimationComplete();

    [SerializeField]
    private PlayerAvatarAnimation _avatarPrefab;
    [SerializeField]
    private List<GameObject> _avatarContainer;
    [SerializeField]
    private List<UIWidget> _playerDepth;
    [SerializeField]
    private GameObject _backhomeFront;
    [SerializeField]
    private GameObject _backhomeText;
    [SerializeField]
    private Transform _viewportTop;
    [SerializeField]
    private Transform _viewportBottom;
    [SerializeField]
    private Transform _frameTop;
    [SerializeField]
    private Transform _frameBottom;
    [SerializeField]
    private GameObject _upperThunder;
    [SerializeField]
    private GameObject _centerThunder;
    [SerializeField]
    private GameObject _lowerThunder;
    [SerializeField]
    private UILabel _defenderText;
    [SerializeField]
    private UILabel _runnerText;
    [SerializeField]
    private GameObject _defenderRoot;
    [SerializeField]
    private GameObject _runnerRoot;
    [SerializeField]
    private ParticleSystem _defenderEffect;
    [SerializeField]
    private ParticleSystem _runnerEffect;
    [SerializeField]
    private UISprite _defenderUpperBG;
    [SerializeField]
    private UISprite _defenderLowerBG;
    [SerializeField]
    private UISprite _runnerUpperBG;
    [SerializeField]
    private UISprite _runnerLowerBG;

    private List<PlayerAvatarAnimation> _player;
    /// <summary>
    /// Stored by Play and cleared right after it is invoked, so one Play call fires it at most
    /// once.
    /// </summary>
    private OnBaseGameAnimationComplete _callback;
    /// <summary>
    /// Used both as the closing tween duration and as the wait after it, so the panels are hidden
    /// exactly when the frames finish closing.
    /// </summary>
    private readonly float _closeTime = 0.15f;

    public void Setup(bool isBattingTurn, string defenderName, string runnerName, PlayerAvatarAnimationData defender, PlayerAvatarAnimationData runner)
    {
        // Only the first Setup registers the prefab and takes two instances from the pool; later
        // calls reuse the same two. Index 0 is always the defender and index 1 the runner.
        if (_player == null)
        {
            PoolingManager.Instance.AddPoolingObject<PlayerAvatarAnimation>(_avatarPrefab, 1);
            _player = new List<PlayerAvatarAnimation>();
            for (int i = 0; i < 2; i++)
            {
                _player.Add(PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>());
            }
        }

        // Each localized label is a format string whose first placeholder receives the player's
        // name.
        _defenderText.text = string.Format(Localization.instance.Get("game_cutin_touchup_defender_label"), defenderName);
        _runnerText.text = string.Format(Localization.instance.Get("game_cutin_touchup_runner_label"), runnerName);
        // The two sides always get opposite backgrounds: on the batting turn the defender shows
        // the enemy sprite and the runner the own-team one, and the reverse otherwise.
        _defenderUpperBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";
        _defenderLowerBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";
        _runnerUpperBG.spriteName = isBattingTurn ? "img_change_bg_myteam" : "img_change_bg_enemy";
        _runnerLowerBG.spriteName = isBattingTurn ? "img_change_bg_myteam" : "img_change_bg_enemy";

        // Resets every moving part so the animation can replay: viewports and frames open at y =
        // ±165, the defender and upper thunder 1000 units to the left, the runner and lower
        // thunder 1000 units to the right.
        _viewportTop.localPosition = new Vector3(_viewportTop.localPosition.x, 165, 0);
        _viewportBottom.localPosition = new Vector3(_viewportBottom.localPosition.x, -165, 0);
        _frameTop.localPosition = new Vector3(0, 165, 0);
        _frameBottom.localPosition = new Vector3(0, -165, 0);
        _defenderRoot.transform.localPosition = new Vector3(-1000, _defenderRoot.transform.localPosition.y, 0);
        _runnerRoot.transform.localPosition = new Vector3(1000, _runnerRoot.transform.localPosition.y, 0);
        _upperThunder.transform.localPosition = new Vector3(-1000, 0, 0);
        _lowerThunder.transform.localPosition = new Vector3(1000, 0, 0);

        // Both avatars are parented into their containers at the origin and scaled 1.5 on x and y;
        // the defender faces front-right in the pitching-ready pose, the runner front-left in the
        // runner pose.
        _player[0].SetUp(defender);
        _player[0].transform.parent = _avatarContainer[0].transform;
        _player[0].transform.localPosition = Vector3.zero;
        _player[0].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        _player[0].transform.localRotation = Quaternion.Euler(Vector3.zero);
        _player[0].renderQueueAdjuster.targetWidget = _playerDepth[0];
        _player[0].direction = BaseAvatarAnimation.Direction.FrontRight;
        _player[0].Play(PlayerAvatarAnimation.AnimationName.PitchingReady);

        _player[1].SetUp(runner);
        _player[1].transform.parent = _avatarContainer[1].transform;
        _player[1].transform.localPosition = Vector3.zero;
        _player[1].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        _player[1].transform.localRotation = Quaternion.Euler(Vector3.zero);
        _player[1].renderQueueAdjuster.targetWidget = _playerDepth[1];
        _player[1].direction = BaseAvatarAnimation.Direction.FrontLeft;
        _player[1].Play(PlayerAvatarAnimation.AnimationName.RunnerStay);

        // Effects are cleared and hidden, and the back-home text and center thunder hidden, until
        // the coroutine reveals them in order.
        _defenderEffect.Clear();
        _runnerEffect.Clear();
        _defenderRoot.SetActive(true);
        _runnerRoot.SetActive(true);
        _defenderEffect.gameObject.SetActive(false);
        _runnerEffect.gameObject.SetActive(false);
        _backhomeFront.gameObject.SetActive(true);
        _backhomeText.SetActive(false);
        _centerThunder.SetActive(false);
    }

    /// <summary>
    /// Returns at once; the callback is invoked from the coroutine after the closing frames finish.
    /// </summary>
    public void Play(OnBaseGameAnimationComplete callback = null)
    {
        _callback = callback;

        StartCoroutine(CoPlayAnimation());
    }

    IEnumerator CoPlayAnimation()
    {
        // Updates each avatar's atlas in turn and waits frame by frame for its completion callback
        // before moving on, so nothing slides in until both updates have reported back.
        foreach (var anim in _player)
        {
            bool isUpdateAtlas = true;
            anim.UpdateAtlas(() =>
            {
                isUpdateAtlas = false;
            });
            while (isUpdateAtlas)
            {
                yield return 0;
            }
        }

        // One extra frame after both updates before the effects start.
        yield return 0;

        _defenderEffect.gameObject.SetActive(true);
        _runnerEffect.gameObject.SetActive(true);
        _defenderEffect.Play();
        _runnerEffect.Play();
        // Targets keep each root's y and bring x to 0, the center.
        Vector3 defenderTarget = new Vector3(0, _defenderRoot.transform.localPosition.y, 0);
        Vector3 runnerTarget = new Vector3(0, _runnerRoot.transform.localPosition.y, 0);
        // Timeline from here: defender slides in at 0 s, runner at 0.15 s, thunder bars at 0.30 s,
        // center thunder at 0.45 s, frames begin closing at 1.45 s and the panels hide at 1.60 s.
        // Each slide lasts 0.1 s, shorter than the 0.15 s wait, so it ends before the next step.
        Move(_defenderRoot.transform, 0.1f, defenderTarget, Holoville.HOTween.EaseType.EaseInCubic);

        yield return new WaitForSeconds (0.15f);

        SoundManager.Instance.PlaySE(SeId.BlastOff);
        Move(_runnerRoot.transform, 0.1f, runnerTarget, Holoville.HOTween.EaseType.EaseInCubic);

        yield return new WaitForSeconds(0.15f);

        SoundManager.Instance.PlaySE(SeId.BlastOff);
        SoundManager.Instance.PlaySE(SeId.Thunder);
        // Upper and lower thunder move from x = -1000 and x = 1000 to the origin, meeting in the
        // middle.
        Move(_upperThunder.transform, 0.15f, Vector3.zero, Holoville.HOTween.EaseType.EaseInCubic);
        Move (_lowerThunder.transform, 0.15f, Vector3.zero, Holoville.HOTween.EaseType.EaseInCubic);
        _backhomeText.SetActive(true);

        yield return new WaitForSeconds(0.15f);

        _centerThunder.SetActive(true);

        // Holds the full scene for one second before closing.
        yield return new WaitForSeconds(1f);

        // Viewports keep their x and go to y = 0 and the frames go to the origin, so the top and
        // bottom halves meet from ±165.
        Vector3 viewportTopTarget = new Vector3 (_viewportTop.localPosition.x, 0, 0);
        Vector3 viewportBottomTarget =  new Vector3 (_viewportBottom.localPosition.x, 0, 0);
        Vector3 topTarget = Vector3.zero;
        Vector3 bottomTarget = Vector3.zero;
        Move(_viewportTop.transform, _closeTime, viewportTopTarget, Holoville.HOTween.EaseType.EaseInCubic);
        Move(_viewportBottom.transform, _closeTime, viewportBottomTarget, Holoville.HOTween.EaseType.EaseInCubic);
        Move(_frameTop.transform, _closeTime, topTarget, Holoville.HOTween.EaseType.EaseInCubic);
        Move(_frameBottom.transform, _closeTime, bottomTarget, Holoville.HOTween.EaseType.EaseInCubic);

        yield return new WaitForSeconds(_closeTime);

        _defenderRoot.SetActive(false);
        _runnerRoot.SetActive(false);
        _backhomeText.SetActive(false);
        _backhomeFront.gameObject.SetActive(false);
        _centerThunder.SetActive(false);

        // Runs only after all panels are hidden.
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }

        // Both avatars are released after the callback has run.
        for (int i = 0; i < 2; i++)
        {
            _player[i].Release();
        }
    }

    /// <summary>
    /// Starts a HOTween localPosition tween and returns immediately; callers sequence the steps
    /// with their own waits.
    /// </summary>
    void Move(Transform target, float duration, Vector3 targetPosition, Holoville.HOTween.EaseType easetype = Holoville.HOTween.EaseType.EaseInCubic)
    {
        var parms = new Holoville.HOTween.TweenParms().
          Prop("localPosition", targetPosition).Ease(easetype);
        Holoville.HOTween.HOTween.To(target, duration, parms);
    }
}
