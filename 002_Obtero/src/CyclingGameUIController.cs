/*
 * Drives the in-game HUD of the cycling game. Setup reads the shared CyclingState, prepares the
 * goods pickup animation, sets isPerfectRun to 1, and resets the score, distance pointer and jump
 * button before measuring the track bar. StartShow reveals the header, footer and distance bar,
 * turns on the team fever marker from the gold-stage flag, and picks a love-card icon from the
 * card ratio. During play, callers move the pointer, tween the score, play pickups and toggle
 * buttons. ExitStatus hides the bars and signals the base class's exit callback at end of frame.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.State;

public class CyclingGameUIController : CyclingUIControllerBase
{
    [SerializeField]
    private GameObject _header;

    [SerializeField]
    private GameObject _footer;

    [SerializeField]
    private NumberImageTweener _point;

    [SerializeField]
    private CyclingGoodsGetAnimation _goodsGetAnimation;

    [SerializeField]
    private Transform _distancePointer;

    [SerializeField]
    private GameObject _teamFeverTime;

    [SerializeField]
    private UISprite _userFeverTime;

    [SerializeField]
    private CyclingStartButton _jumpButton;

    [SerializeField]
    private UIButtonMessage _pauseButton;

    [SerializeField]
    private GameObject _distanceRoot;

    [SerializeField]
    private Transform _distanceStartPosition;

    [SerializeField]
    private Transform _distanceGoalPosition;

    [SerializeField]
    private Transform _baseTransform;

    private CyclingState _state;

    private float _distanceLength;

    private const string loveCardTwoSpriteName = "header_icon_lp_2";
    private const string loveCardThreeSpriteName = "header_icon_lp_3";

    public override void Setup()
    {
        _state = CyclingLogic.GetState();
        _goodsGetAnimation.Setup(_state.eventId.Value, _state.GetGoodsItemId());
        _state.cyclingInfo.isPerfectRun = 1;
        _point.SetNumber(0);
        // This runs before _distanceLength is measured, but with percent 0 the length term is 0,
        // so the pointer still lands on the start x.
        UpdateDistance(0);
        _jumpButton.CanTap(true);

        // UpdateDistance maps 0..1 onto this span. With start x -200 and goal x 200 the length is
        // 400, and 0.25 puts the pointer at -100.
        _distanceLength = _distanceGoalPosition.localPosition.x - _distanceStartPosition.localPosition.x;
    }

    public override void StartShow(OnActionComplete onComplete)
    {
        _header.SetActive(true);
        _footer.SetActive(true);
        _distanceRoot.SetActive(true);

        if (_state.isEnableGoldStageForGame)
        {
            _teamFeverTime.SetActive(true);
        }
        else
        {
            _teamFeverTime.SetActive(false);
        }

        // A ratio above 2 (e.g. 3.0) shows the _3 icon. Above 1 up to 2 (e.g. 1.5 or exactly 2.0)
        // shows the _2 icon. A ratio of 1 or less hides the icon.
        if (_state.loveCardRatioForGame > 2.0f)
        {
            _userFeverTime.spriteName = loveCardThreeSpriteName;
            _userFeverTime.gameObject.SetActive(true);
        }
        else if (_state.loveCardRatioForGame > 1.0f)
        {
            _userFeverTime.spriteName = loveCardTwoSpriteName;
            _userFeverTime.gameObject.SetActive(true);
        }
        else
        {
            _userFeverTime.gameObject.SetActive(false);
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    public override void ExitStatus()
    {
        _header.SetActive(false);
        _footer.SetActive(false);
        StartCoroutine(CoExitStatus());
    }

    private IEnumerator CoExitStatus()
    {
        // The exit callback runs at the end of this frame, after the hide has been applied. It is
        // then cleared so it fires only once.
        yield return new WaitForEndOfFrame();
        if (onExitActionComplete != null)
        {
            onExitActionComplete();
            onExitActionComplete = null;
        }
    }

    public void UpdateDistance(float percent)
    {
        // percent is not clamped, so values outside 0..1 put the pointer past the start or goal
        // marker.
        _distancePointer.localPosition = new Vector3(_distanceLength * percent + _distanceStartPosition.localPosition.x, _distancePointer.localPosition.y, 0.0f);
    }

    public void UpdateScore(int score)
    {
        _point.TweenTo(score, 0.1f, Holoville.HOTween.EaseType.Linear, NumberImageTweener.ResetType.Complete);
    }

    public void GetItem(Vector3 position)
    {
        Debug.Log("Get item!");
        // position is taken in _baseTransform's parent space; reading back .position converts it
        // to world space for the animation.
        _baseTransform.localPosition = position;
        _goodsGetAnimation.Play(_baseTransform.position);
    }

    public void ChangeJumpButtonStatus(bool enable)
    {
        _jumpButton.CanTap(enable);
    }

    public void ChangePauseButtonStatus(bool enable)
    {
        _pauseButton.enabled = enable;
    }

    public void HideDistance()
    {
        _distanceRoot.SetActive(false);
    }

    public bool IsPauseButtonEnable()
    {
        // The button counts as enabled only when its object is active in the hierarchy and the
        // component is enabled, so ChangePauseButtonStatus alone cannot make this true.
        return _pauseButton.gameObject.activeInHierarchy && _pauseButton.enabled;
    }
}
