/*
 * Talk character for the cycling screens. It slides the character's container in from
 * _hidePosition to a remembered rest position and back out again. Show first runs Setup, which
 * records the container's starting local position once and moves the speech balloon root to the
 * team-battle offset, then hands off to the base Show. The overridden ShowAnimation and
 * HideAnimation each end their tween by calling the base ShowComplete or HideComplete.
 */
using static Obtero.Const;
using UnityEngine;
using Beltelio;
using Obtero.Logic;
using Obtero.Models;
using Holoville.HOTween;


public class CyclingTalkController : TalkCharacter
{
    [SerializeField]
    protected Vector3 _raidFukidashiPosition;
    [SerializeField]
    protected Vector3 _teamBattleFukidashiPosition;


    /// <summary>
    /// フキダシのルート
    /// </summary>
    [SerializeField]
    protected Transform _fukidashiRoot;

    [SerializeField]
    protected Transform _container;

    [SerializeField]
    protected Transform _characterIntoContainer;

    [SerializeField]
    protected Transform _characterContainer;

    [SerializeField]
    private PlayerAvatarAnimation _playerAvatarPrefab;

    [SerializeField]
    private UIWidget _playerAvatarDepth;

    protected Vector3? _defaultPosition;
    private PlayerAvatarAnimation _playerAvatar;
    private Transform _currentAnimationContainer;

    override public void Awake()
    {
        base.Awake();
    }

    private void Setup()
    {
        _currentAnimationContainer = _characterContainer;
        // Captured only on the first call, so later shows always return to the same rest position
        // even after tweens have moved the container.
        if (_defaultPosition.HasValue == false)
        {
            _defaultPosition = _currentAnimationContainer.transform.localPosition;
        }

        if (_fukidashiRoot != null)
        {
            // Going through Vector2 sets the balloon root's z to 0.
            Vector2 fukidashiPosition = _teamBattleFukidashiPosition;
            _fukidashiRoot.localPosition = fukidashiPosition;
        }
    }

    override public void Show(int characterId, CharacterExpression expression = CharacterExpression.Normal, bool cheek = false, TalkCharacter.ShowCompleteDelegate callback = null)
    {
        Setup();
        _container.gameObject.SetActive(true);
        _currentAnimationContainer.gameObject.SetActive(true);

        base.Show(characterId, expression, cheek, callback);
    }

    override protected void ShowAnimation()
    {
        // Assigning a new parent changes the local scale, so the old value is put back and the
        // character keeps its size in the new container.
        var scaleBack = _characterShowing.transform.localScale;

        _characterShowing.transform.parent = _characterIntoContainer;
        _characterShowing.transform.localPosition = Vector3.zero;
        _characterShowing.transform.localScale = scaleBack;

        // The container jumps to _hidePosition first, so the tween always slides in from there;
        // _defaultPosition has a value because Show ran Setup.
        _currentAnimationContainer.transform.localPosition = _hidePosition;

        _currentAnimationContainer.gameObject.SetActive(false);
        _currentAnimationContainer.gameObject.SetActive(true);
        HOTween.To(_currentAnimationContainer, 0.3f, new TweenParms().Prop("localPosition", _defaultPosition.Value).Ease(EaseType.EaseOutCubic).
            OnComplete(() => { ShowComplete(); }));
    }


    override protected void HideAnimation()
    {
        HOTween.To(_currentAnimationContainer.transform, 0.3f, new TweenParms().Prop("localPosition", _hidePosition).Ease(EaseType.EaseInCubic).
            OnComplete(() =>
            {
                // The outer container is turned off only after the slide-out ends; Show turns it
                // back on.
                _container.gameObject.SetActive(false);
                HideComplete();
            }));
    }
}
