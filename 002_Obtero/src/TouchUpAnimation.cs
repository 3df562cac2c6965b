/*
 * Plays a tag-up cut-in with two pooled avatars, a defender and a runner. Setup fetches both
 * avatars whenever the list is empty, writes both name labels, picks the team backgrounds, poses
 * the avatars and resets positions and effects. Play stores a callback and starts CoPlayAnimation,
 * which waits for each avatar's atlas in turn and slides in the defender panel, then the runner
 * panel. It then brings the thunder strips together and shows the title. Finally it closes the
 * viewport, hides everything, calls the callback, releases both avatars and empties the list so
 * the next Setup fetches fresh ones.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;

public class TouchUpAnimation : BaseScript
{
    
    /// <summary>
    /// Type of the callback invoked once, when the close tweens have had time to finish.
    /// </summary>
    public delegate void OnBaseGameAnimationComplete();

    [SerializeField]private PlayerAvatarAnimation    _avatarPrefab;
    [SerializeField]private List<GameObject>         _avatarContainer;
    [SerializeField]private List<UIWidget>           _playerDepth;
    [SerializeField]private GameObject               _touchUpFront;
    [SerializeField]private GameObject               _touchUpText;
    [SerializeField]private Transform                _viewportTop;
    [SerializeField]private Transform                _viewportBottom;
    [SerializeField]private Transform                _frameTop;
    [SerializeField]private Transform                _frameBottom;
    [SerializeField]private GameObject               _upperThunder;
    [SerializeField]private GameObject               _centerThunder;
    [SerializeField]private GameObject               _lowerThunder;
    [SerializeField]private UILabel                  _defenderText;
    [SerializeField]private UILabel                  _runnerText;
    [SerializeField]private GameObject               _defenderRoot;
    [SerializeField]private GameObject               _runnerRoot;
    [SerializeField]private ParticleSystem           _defenderEffect;
    [SerializeField]private ParticleSystem           _runnerEffect;
    [SerializeField]private UISprite                 _defenderUpperBG;
    [SerializeField]private UISprite                 _defenderLowerBG;
    [SerializeField]private UISprite                 _runnerUpperBG;
    [SerializeField]private UISprite                 _runnerLowerBG;
    
    /// <summary>
    /// Null until the first Setup. It holds two entries from Setup until the end of a run, and is
    /// empty after that.
    /// </summary>
    private List<PlayerAvatarAnimation>             _player;
    private OnBaseGameAnimationComplete             _callback;

    /// <summary>
    /// Used both as the close tween duration and as the wait after it.
    /// </summary>
    private readonly float _closeTime = 0.15f;
    
    public void Setup(bool isBattingTurn, string defenderName, string runnerName
        , PlayerAvatarAnimationData defender, PlayerAvatarAnimationData runner)
    {

        // The pool is registered once and both avatars are fetched again after each release. Index
        // 0 is always the defender and index 1 is always the runner, because the lists
        // _avatarContainer and _playerDepth are indexed the same way.
        if (_player == null)
        {
            PoolingManager.Instance.AddPoolingObject(_avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add);
            _player     = new List<PlayerAvatarAnimation>();
        }

        if (_player.Count == 0)
        {
            // Two is fixed: entry 0 is the defender and entry 1 is the runner, matching the first
            // two elements of each serialized list.
            for (var i = 0; i < 2; i++)
            {
                _player.Add(PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>());   
            }
        }

        // Each label gets its name through string.Format of its own localized template.
        _defenderText.text = string.Format (Localization.instance.Get ("game_cutin_touchup_defender_label"), defenderName);
        _runnerText.text = string.Format (Localization.instance.Get ("game_cutin_touchup_runner_label"), runnerName);

        // Defender backgrounds take the opposite choice from the runner's, so the two sides always
        // differ. For example, with isBattingTurn true the defender gets the enemy sprite and the
        // runner gets the myteam sprite.
        _defenderUpperBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";
        _defenderLowerBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";
        _runnerUpperBG.spriteName = isBattingTurn ? "img_change_bg_myteam" : "img_change_bg_enemy";
        _runnerLowerBG.spriteName = isBattingTurn ? "img_change_bg_myteam" : "img_change_bg_enemy";

        // セット
        _viewportTop.localPosition      = new Vector3 (_viewportTop.localPosition.x   , 165, 0);
        // Open layout: viewport y is ±165 with x kept, and the frames sit at y ±165.
        // CoPlayAnimation closes both back to 0.
        _viewportBottom.localPosition   = new Vector3 (_viewportBottom.localPosition.x, -165, 0);
        _frameTop.localPosition         = new Vector3 (0, 165, 0);
        _frameBottom.localPosition      = new Vector3 (0, -165, 0);
        
        // The defender panel starts at x -1000 and the runner panel at x 1000. Both keep their y
        // and slide to x 0 in the sequence.
        _defenderRoot.transform.localPosition = new Vector3(-1000, _defenderRoot.transform.localPosition.y, 0);
        _runnerRoot.transform.localPosition = new Vector3(1000, _runnerRoot.transform.localPosition.y, 0);
        
        // Only the upper and lower strips move; the center strip is switched on, not tweened.
        _upperThunder.transform.localPosition = new Vector3(-1000, 0, 0);
        _lowerThunder.transform.localPosition = new Vector3(1000, 0, 0);
        
        _player[0].SetUp(defender, null);
        _player[0].transform.parent = _avatarContainer[0].transform;
        _player[0].transform.localPosition = Vector3.zero;
        _player[0].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        _player[0].transform.localRotation = Quaternion.Euler(Vector3.zero);
        _player[0].renderQueueAdjuster.targetWidget = _playerDepth[0];
        _player[0].direction = BaseAvatarAnimation.Direction.FrontRight;
        // Poses are started here in Setup, while the atlas update waits until Play.
        _player[0].Play(PlayerAvatarAnimation.AnimationName.PitchingReady);
        
        _player[1].SetUp(runner, null);
        _player[1].transform.parent = _avatarContainer[1].transform;
        _player[1].transform.localPosition = Vector3.zero;
        _player[1].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        _player[1].transform.localRotation = Quaternion.Euler(Vector3.zero);
        _player[1].renderQueueAdjuster.targetWidget = _playerDepth[1];
        _player[1].direction = BaseAvatarAnimation.Direction.FrontLeft;
        _player[1].Play(PlayerAvatarAnimation.AnimationName.RunnerStay);
        
        // Clearing drops particles left over from an earlier run before the effects are hidden
        // until Play.
        _defenderEffect.Clear();
        _runnerEffect.Clear();
        
        _defenderRoot.SetActive(true);
        _runnerRoot.SetActive(true);
        
        _defenderEffect.gameObject.SetActive(false);
        _runnerEffect.gameObject.SetActive(false);
        
        _touchUpFront.gameObject.SetActive(true);
        _touchUpText.SetActive(false);
        // The center thunder stays hidden until 0.15 s after the outer strips start moving.
        _centerThunder.SetActive(false);
    }

    public void Play(OnBaseGameAnimationComplete callback = null)
    {
        _callback = callback;
        StartCoroutine(CoPlayAnimation());
    }
    
    private IEnumerator CoPlayAnimation()
    {
        // The avatars are waited for one after another. Each iteration declares its own flag, so
        // one avatar's callback cannot end the wait for the other.
        foreach (var anim in _player)
        {
            var isUpdateAtlas = true;

            anim.UpdateAtlas(delegate {
                isUpdateAtlas = false;
            });

            while(isUpdateAtlas) 
            {
                yield return 0;       
            }
        }
        
        // Waits one more frame after both atlases are ready, before the effects start.
        yield return 0;

        _defenderEffect.gameObject.SetActive(true);
        _runnerEffect.gameObject.SetActive(true);
        
        _defenderEffect.Play();
        _runnerEffect.Play();
        
        var defenderTarget = new Vector3(0, _defenderRoot.transform.localPosition.y, 0);
        var runnerTarget = new Vector3(0, _runnerRoot.transform.localPosition.y, 0);
        
        // Timeline: the defender slides in over 0.1 s. After 0.15 s a blast plays and the runner
        // slides in. After another 0.15 s a second blast, thunder and the title come in, and 0.15
        // s later the center strip. A 1 s hold and the 0.15 s close follow, so the waits add up to
        // 1.6 s.
        Move(_defenderRoot.transform       , 0.1f , defenderTarget);
        
        yield return new WaitForSeconds(0.15f);
        
        SoundManager.Instance.PlaySE(SeId.BlastOff, 0);
        
        Move(_runnerRoot.transform       , 0.1f , runnerTarget);
        
        yield return new WaitForSeconds(0.15f);
        
        SoundManager.Instance.PlaySE(SeId.BlastOff, 0);
        SoundManager.Instance.PlaySE(SeId.Thunder, 0);
        
        Move(_upperThunder.transform       , 0.15f , Vector3.zero);
        Move(_lowerThunder.transform       , 0.15f , Vector3.zero);

        // The title appears at the same moment the thunder strips start to move.
        _touchUpText.SetActive(true);
        
        yield return new WaitForSeconds(0.15f);
        
        _centerThunder.SetActive(true);
        
        // 次のシーン待ち
        yield return new WaitForSeconds(1f);
        
        // Closing keeps the viewport x and takes y to 0, and the frames go to the origin.
        Vector3 viewportTopTarget = new Vector3 (_viewportTop.localPosition.x   , 0 , 0);
        Vector3 viewportBottomTarget = new Vector3 (_viewportBottom.localPosition.x   , 0 , 0);
        Vector3 topTarget = Vector3.zero;
        Vector3 bottomTarget = Vector3.zero;
        Move(_viewportTop.transform        , _closeTime , viewportTopTarget);
        Move(_viewportBottom.transform     , _closeTime , viewportBottomTarget);
        Move(_frameTop.transform           , _closeTime , topTarget);
        Move(_frameBottom.transform        , _closeTime , bottomTarget);
        
        yield return new WaitForSeconds(_closeTime);

        _defenderRoot.SetActive(false);
        _runnerRoot.SetActive(false);
        _touchUpText.SetActive(false);
        _touchUpFront.gameObject.SetActive(false);
        _centerThunder.SetActive(false);
        
        // Cleared after the call, so a later Play without a callback does not repeat it.
        if(_callback != null)
        {
            _callback();
            _callback = null;
        }
        
        // Both avatars are released, then the list is cleared. Without the Clear, the Count check
        // in the next Setup would skip fetching and reuse the released entries.
        for (var i = 0; i < 2; i++)
        {
            _player[i].Release();   
        }
        _player.Clear();
    }

    private void Move(Transform target, float duration, Vector3 targetPosition, 
        Holoville.HOTween.EaseType easetype = Holoville.HOTween.EaseType.EaseInCubic)
    {      
        Holoville.HOTween.HOTween.To (target, duration, new Holoville.HOTween.TweenParms ()
                                      .Prop ("localPosition", targetPosition)
                                      .Ease (easetype));
    }

}
