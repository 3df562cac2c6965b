/*
 * Runs a start screen with four player runners and one NPC. Setup puts the containers back in
 * place, records each runner's resting spot on the first call only, shifts everyone 550 units left
 * and starts their idle animations. Play shows the logo, tweens everyone home over 4 seconds, then
 * loops between idle spells and an occasional dash sequence. LoadingStart stops all of that, hides
 * the logo, slides the avatar and background containers off to the left while the tips slide in,
 * then runs runner 0 onto the start marker. Awake must come before Setup, and Setup before Play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Beltelio.Scene;
using Obtero.Models.Data;

public class StartNormalAnimation : StartAnimationBase
{
    /// <summary>
    /// Setup and the loops index entries 0 to 3 directly, so fewer than four entries throws
    /// IndexOutOfRangeException.
    /// </summary>
    [SerializeField]
    private StartPlayerAvatarController[] _playerAvatarControllers;

    [SerializeField]
    private StartNpcAvatarController _npcAvatarController;

    [SerializeField]
    private UIWidget _depthTarget;

    [SerializeField]
    private GameObject _bgContainer;

    [SerializeField]
    private StartLodingAnimation _startLoadingAnimation;

    [SerializeField]
    private Animation _logoAnimation;

    [SerializeField]
    private GameObject _mob;

    [SerializeField]
    private GameObject _bikeTire;

	[SerializeField]
	private GameObject _tips;

    /// <summary>
    /// This flag makes the first Setup the only one that records resting positions; later calls
    /// would otherwise record wherever the last run left the runners.
    /// </summary>
    private bool _isInited;
    private Vector3 _originNpcAvatarPosition;
    private Vector3[] _originPlayerAvatarPositions = new Vector3[4];

    public override void Awake()
    {
        // The scene file held the four runners, the first of them the one that runs along the loading bar.
        if (_playerAvatarControllers.Length == 0) _playerAvatarControllers = new[] { 0, 1, 2, 3 }.Select(i => Instantiate(Resources.Load<StartPlayerAvatarController>("StartPlayerAvatarController"), _avatarContainer.transform)).ToArray();
        // Assigned before base.Awake runs, so it is already set for any use there.
        _mainAvatarController = _playerAvatarControllers[0];
        base.Awake();
    }

    public override void Setup(StartAnimation.OnCompleteDelegate callback)
    {
        base.Setup(callback);

        // These lines undo the slide to x = -1000 that CoLoadingStart leaves both containers at.
        _avatarContainer.transform.localPosition = new Vector3(0, 76, 0);
        _bgContainer.transform.localPosition = new Vector3(0, 125, 0);

        if (!_isInited)
        {
            // These recorded spots are the base that the -550 shift below is added to.
            _originNpcAvatarPosition = _npcAvatarController.transform.localPosition;

            for (var i = 0; i < 4; i++)
            {
                _originPlayerAvatarPositions[i] = _playerAvatarControllers[i].transform.localPosition;
            }

            _isInited = true;
        }

        // The arguments are avatar ID and gender, as fixed pairs for this screen.
        _playerAvatarControllers[0].Setup(1, 1, _depthTarget, PlayerAvatarAnimationData.CostumeType.Normal);
        _playerAvatarControllers[1].Setup(22, 1, _depthTarget, PlayerAvatarAnimationData.CostumeType.Normal);
        _playerAvatarControllers[2].Setup(23, 2, _depthTarget, PlayerAvatarAnimationData.CostumeType.Normal);
        _playerAvatarControllers[3].Setup(2, 2, _depthTarget, PlayerAvatarAnimationData.CostumeType.Normal);
        _npcAvatarController.Setup(201, _depthTarget);

        _npcAvatarController.DefaultPlay();

        // Each runner and the NPC starts 550 units left of its recorded spot; for example, a
        // runner recorded at x = 100 starts at x = -450 and is tweened back by CoShowWait.
        var offset = new Vector3(-550f, 0f, 0f);

        for (var i = 0; i < 4; i++)
        {
            _playerAvatarControllers[i].transform.localPosition = _originPlayerAvatarPositions[i] + offset;
        }

        _npcAvatarController.transform.localPosition = _originNpcAvatarPosition + offset;

        // Each runner gets a different GotoTime offset within its run animation.
        _playerAvatarControllers[0].DefaultPlay(0.2f);
        _playerAvatarControllers[1].DefaultPlay(0.6f);
        _playerAvatarControllers[2].DefaultPlay(0.3f);
        _mob.SetActive(true);
        _bikeTire.SetActive(true);
		// The tips wait off to the right at x = 1000 until CoLoadingStart slides them to x = 0.
		_tips.transform.localPosition = new Vector3(1000f, 90f, 0f);
    }

    public override void Play()
    {
        base.Play();

        // The entrance runs as a coroutine on this component, so Stop's StopAllCoroutines can end
        // it.
        StartCoroutine(CoShowWait());
    }

    private IEnumerator CoShowWait()
    {
        _logoAnimation.gameObject.SetActive(true);
        _logoAnimation.Play("TopLogoShowAnimation");

        // The runners stay shifted until the logo clip has finished.
        while (_logoAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (var controller in _playerAvatarControllers)
        {
            // Move aims at each controller's Awake position plus the offset, so a zero offset
            // brings everyone home from the -550 shift.
            controller.Move(4, Vector3.zero);
        }

        _npcAvatarController.Move(4, Vector3.zero); 

        // Only runner 0 is awaited; the other 4-second tweens began in the same frame.
        while (!_playerAvatarControllers[0].isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(CoLoopAnimation());
    }

    private IEnumerator CoLoopAnimation()
    {
        while (true)
        {
            // With ints, the upper bound is excluded, so the result is 0 to 9 and a dash is chosen
            // on about one pass in ten.
            var randomNum = UnityEngine.Random.Range(0, 10);

            if (randomNum == 0)
            {
                // Yielding the started coroutine makes the loop wait for the whole sequence before
                // it rolls again.
                yield return StartCoroutine(CoDashAnimation());
            }
            else
            {
                yield return StartCoroutine(CoDefaultAnimation());
            }
        }
    }

    private IEnumerator CoDefaultAnimation()
    {
        _playerAvatarControllers[0].DefaultPlay(0.2f);
        _playerAvatarControllers[1].DefaultPlay(0.6f);
        _playerAvatarControllers[2].DefaultPlay(0.3f);
        _playerAvatarControllers[3].DefaultPlay(0.4f);

        // An idle spell lasts 5 to 10 seconds before the next roll.
        yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
    }

    private IEnumerator CoDashAnimation()
    {
        // Dash offsets are measured from each runner's Awake position, not added up: after +120, a
        // +450 move goes a further 330, and -200 ends 200 units behind home.
        _playerAvatarControllers[1].face = BaseAvatarAnimation.Face.Angry;
        _playerAvatarControllers[1].Move(2, new Vector3(120, 0, 0), EaseType.EaseInOutSine, PlayerAvatarAnimation.AnimationName.Run, PlayerAvatarAnimation.AnimationName.Run);

        while (!_playerAvatarControllers[1].isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _playerAvatarControllers[1].face = BaseAvatarAnimation.Face.Smiley;
        _playerAvatarControllers[0].face = BaseAvatarAnimation.Face.Angry;

        yield return new WaitForSeconds(0.5f);

        _playerAvatarControllers[0].Move(2, new Vector3(120, 0, 0), EaseType.EaseInOutSine, PlayerAvatarAnimation.AnimationName.Run, PlayerAvatarAnimation.AnimationName.Run);

        while (!_playerAvatarControllers[0].isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _playerAvatarControllers[1].face = BaseAvatarAnimation.Face.Angry;
        _playerAvatarControllers[0].face = BaseAvatarAnimation.Face.Smiley;

        yield return new WaitForSeconds(0.5f);

        _playerAvatarControllers[1].face = BaseAvatarAnimation.Face.Angry;
        _playerAvatarControllers[0].face = BaseAvatarAnimation.Face.Angry;

        // Runner 1 leads by one second; ending in TiredRun makes Move's completion callback turn
        // the sweat on.
        _playerAvatarControllers[1].Move(5, new Vector3(450, 0, 0), EaseType.EaseInOutSine, PlayerAvatarAnimation.AnimationName.Run, PlayerAvatarAnimation.AnimationName.TiredRun);
        yield return new WaitForSeconds(1);
        _playerAvatarControllers[0].Move(5, new Vector3(450, 0, 0), EaseType.EaseInOutSine, PlayerAvatarAnimation.AnimationName.Run, PlayerAvatarAnimation.AnimationName.TiredRun);

        // Both long runs must finish before the 2.5 second pause.
        while (!_playerAvatarControllers[0].isComplete || !_playerAvatarControllers[1].isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(2.5f);

        _playerAvatarControllers[1].face = BaseAvatarAnimation.Face.Sad;
        _playerAvatarControllers[0].face = BaseAvatarAnimation.Face.Sad;

        // This is a slow 10-second linear drift back past home, with runner 0 following 0.4
        // seconds later.
        _playerAvatarControllers[1].Move(10, new Vector3(-200f, 0f, 0f), EaseType.Linear, PlayerAvatarAnimation.AnimationName.TiredRun, PlayerAvatarAnimation.AnimationName.TiredRun);

        yield return new WaitForSeconds(0.4f);

        _playerAvatarControllers[0].Move(10, new Vector3(-200f, 0f, 0f), EaseType.Linear, PlayerAvatarAnimation.AnimationName.TiredRun, PlayerAvatarAnimation.AnimationName.TiredRun);

        yield return new WaitForEndOfFrame();

        // Runner 1 started drifting first, so it is sent home while runner 0 may still be moving.
        while (!_playerAvatarControllers[1].isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        _playerAvatarControllers[1].Move(3, new Vector3(0, 0, 0), EaseType.EaseInOutSine, PlayerAvatarAnimation.AnimationName.Run, PlayerAvatarAnimation.AnimationName.Run);

        _playerAvatarControllers[1].face = BaseAvatarAnimation.Face.Normal;

        while (!_playerAvatarControllers[0].isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        
        _playerAvatarControllers[0].Move(3, new Vector3(0, 0, 0), EaseType.EaseInOutSine, PlayerAvatarAnimation.AnimationName.Run, PlayerAvatarAnimation.AnimationName.Run);

        _playerAvatarControllers[0].face = BaseAvatarAnimation.Face.Normal;

        // Both runners are home before control returns to CoLoopAnimation.
        while (!_playerAvatarControllers[0].isComplete || !_playerAvatarControllers[1].isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    /// <summary>
    /// Player controllers kill their latest move tween. The NPC keeps no tween handle, so its Stop
    /// only ends its coroutine. StopAllCoroutines here ends the entrance, the loop and any running
    /// sequence.
    /// </summary>
    public override void Stop()
    {
        foreach (var controller in _playerAvatarControllers)
        {
            controller.Stop();
        }

        _npcAvatarController.Stop();

        this.StopAllCoroutines();
    }

    public override void LoadingStart()
    {
        base.LoadingStart();

        // Stop runs before CoLoadingStart is started, so the new coroutine is not cancelled by it.
        Stop();

        _logoAnimation.gameObject.SetActive(true);
        _logoAnimation.Play("TopLogoHideAnimation");

        _startLoadingAnimation.Show();

		_tips.SetActive (true);

        StartCoroutine(CoLoadingStart());
    }

    private IEnumerator CoLoadingStart()
    {
        // All three tweens last 1 second, so waiting on the avatar container's tweener covers the
        // other two.
        var tweener = HOTween.To(_avatarContainer.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(-1000, 76, 0)).Ease(EaseType.EaseInOutSine));

		HOTween.To(_bgContainer.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(-1000, 125, 0)).Ease(EaseType.EaseInOutSine));

		HOTween.To(_tips.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0f, 90f, 0f)).Ease(EaseType.EaseInOutSine));

		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		// The flag is set only once the slide-out has finished.
		_isLoadingStart = true;

		_mainAvatarController.Play(PlayerAvatarAnimation.AnimationName.Run);
		// The marker is moved 200 local units left of the start position, and the runner is placed
		// on it. The tween below brings the marker back over 0.8 seconds, and OnUpdate copies its
		// position to the runner on every step.
		_progressPosition.position = _startPosition.position;
		_progressPosition.localPosition += new Vector3(-200f, 0f, 0f);
		_mainAvatarController.transform.position = _progressPosition.position;

		tweener = HOTween.To(_progressPosition.transform, 0.8f, new TweenParms().Prop("position", _startPosition.position).Ease(EaseType.Linear).OnUpdate(() =>
			{
				_mainAvatarController.transform.position = _progressPosition.position;
			}));

		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

        // The stored _progress is applied only after the run-in ends.
        SetProgress(_progress);
    }
}
