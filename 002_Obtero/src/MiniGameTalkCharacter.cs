/*
 * Puts a minigame speaker on screen: either a pooled player avatar or the regular talk character,
 * chosen each time from the minigame state's character type. MiniGameTalkCharacterBase picks the
 * container that slides, remembers its default position, places the speech balloon by game type
 * and tweens the container in from _hidePosition and back out. The avatar path has no speech and
 * keeps its own show and hide bookkeeping. MiniGameTalkCharacterCutin toggles which container is
 * active in Awake, completes speech at once for avatars and, for characters, slides the outer
 * container instead.
 */
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class MiniGameTalkCharacterBase : TalkCharacter
{
    [SerializeField] protected Vector3 _raidFukidashiPosition;
    [SerializeField] protected Vector3 _teamBattleFukidashiPosition;
    [SerializeField] protected Vector3 _knockRaidFukidashiPosition;
    [SerializeField] protected Transform _fukidashiRoot;
    [SerializeField] protected Transform _container;
    [SerializeField] protected Transform _characterIntoContainer;
    [SerializeField] protected Transform _characterContainer;
    [SerializeField] private Transform _avatarIntoContainer;
    [SerializeField] protected Transform _avatarContainer;
    [SerializeField] private PlayerAvatarAnimation _playerAvatarPrefab;
    [SerializeField] private UIWidget _playerAvatarDepth;
    [SerializeField] private CutinType _cutinType;

    /// <summary>
    /// Captured once, on the first Setup, from whichever container was chosen then. Every later
    /// show tweens back to this same point, even after a hide has moved the container away.
    /// </summary>
    protected Vector3? _defaultPosition;
    
    private PlayerAvatarAnimation _playerAvatar;
    /// <summary>
    /// Guards the avatar path: it becomes true when the avatar show starts and false when
    /// HideAnimation begins. A Show while it is true only runs the callback.
    /// </summary>
    private bool _isShowing;
    private Transform _currentAnimationContainer;
    /// <summary>
    /// Hide callback for the avatar path, fired after the slide-out; the character path passes its
    /// callback to the base Hide instead.
    /// </summary>
    private HideCompleteDelegate _avatarHideCallback;

    public enum CutinType
    {
        Large,
        Cutin
    }

    public override void Awake()
    {
        base.Awake();
        _isShowing = false;
    }

    private void Setup()
    {
        var state = MiniGameHelper.GetMiniGameState();
        // Avatar types slide _avatarContainer and all other types slide _characterContainer.
        switch (state.miniGame.characterType)
        {
            case CharacterType.Avatar:
                _currentAnimationContainer = _avatarContainer;
                break;
            default:
                _currentAnimationContainer = _characterContainer;
                break;
        }
        if (_defaultPosition == null)
        {
            _defaultPosition = _currentAnimationContainer.transform.localPosition;
        }
        
        if (_fukidashiRoot != null)
        {
            Vector2 vec;
            // The Knock minigame type wins over the event type, and single raid wins over the team
            // battle default.
            if (state.miniGame.miniGameType == MinigameType.Knock)
            {
                vec = _knockRaidFukidashiPosition;
            }
            else if (state.miniGame.eventMinigameType == EventMinigameType.SingleRaid)
            {
                vec = _raidFukidashiPosition;
            }
            else
            {
                vec = _teamBattleFukidashiPosition;
            }
            // vec is a Vector2, so the z of the serialized Vector3 is dropped and the balloon's
            // local z becomes 0.
            _fukidashiRoot.localPosition = vec;
        }
        
    }

    public override void Show(int characterId,
        CharacterExpression expression = CharacterExpression.Normal,
        bool cheek = false, 
        ShowCompleteDelegate callback = null)
    {
        var state = MiniGameHelper.GetMiniGameState();
        // Setup runs on every Show, so the container choice and balloon position follow the
        // current state.
        Setup();

        _container.gameObject.SetActive(true);
        _currentAnimationContainer.gameObject.SetActive(true);
        switch(state.miniGame.characterType)
        {
            case CharacterType.Avatar:
                // The avatar is taken from the pool once per component, and the prefab is
                // registered with the pool first if no pool of that type exists yet.
                if (_playerAvatar == null)
                {
                    if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
                    {
                        PoolingManager.Instance.AddPoolingObject(_playerAvatarPrefab);
                    }
                    _playerAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
                    _playerAvatar.renderQueueAdjuster.targetWidget = _playerAvatarDepth;
                    _playerAvatar.transform.parent = _avatarIntoContainer;
                }
                var animationData = state.miniGame.rivalAnimationData;
                // SetUp runs only when the avatar's data differs from the state's rival animation
                // data, so repeated shows with the same rival skip it.
                if (_playerAvatar.data != animationData)
                {
                    _playerAvatar.SetUp(animationData);
                }
                if (!_isShowing)
                {
                    _playerAvatar.transform.localPosition = Vector3.zero;
                    _playerAvatar.transform.localScale = Vector3.one;
                    _playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand, BaseAvatarAnimation.Direction.FrontLeft);
                    // The avatar container starts at _hidePosition so that ShowAnimation can tween
                    // it in to _defaultPosition.
                    _avatarContainer.transform.localPosition = _hidePosition;
                    _showCallback = callback;
                    ShowAnimation();
                    _isShowing = true;
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
                break;
            default:
                base.Show(characterId, expression, cheek, callback);
                break;
        }
    }

    /// <summary>
    /// Both paths end in a 0.3 second EaseOutCubic tween of the chosen container to
    /// _defaultPosition, which then calls ShowComplete. For characters, the showing character is
    /// first put under _characterIntoContainer, mirrored on x when _flip is set, and its container
    /// is moved to _hidePosition.
    /// </summary>
    protected override void ShowAnimation()
    {
        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.characterType)
        {
            case CharacterType.Avatar:
                break;
            default:
                _characterShowing.transform.parent = _characterIntoContainer;
                _characterShowing.transform.localPosition = Vector3.zero;
                _characterShowing.transform.localScale = _flip ? new Vector3(-1, 1, 1) : Vector3.one;

                _currentAnimationContainer.transform.localPosition = _hidePosition;
                _currentAnimationContainer.gameObject.SetActive(false);
                _currentAnimationContainer.gameObject.SetActive(true);
                break;
        }
        // _defaultPosition.Value needs Setup to have run, which Show always does first.
        HOTween.To(_currentAnimationContainer, 0.3f, new TweenParms()
                                    .Prop("localPosition", _defaultPosition.Value)
                                    .Ease(EaseType.EaseOutCubic)
                                    .OnComplete(ShowComplete));
    }

    public override void Hide(HideCompleteDelegate callback)
    {
        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.characterType)
        {
            case CharacterType.Avatar:
                // The avatar has no speech, so the balloon is hidden and the slide-out runs
                // directly, without the base hide path; the callback is kept for the slide-out end.
                _avatarHideCallback = callback;
                _fukidashi.Hide(null, true);
                HideAnimation();
                break;
            default:
                base.Hide(callback);
                break;
        }
    }

    protected override void HideAnimation()
    {
        // The flag is cleared when the slide-out starts, not when it ends, so a Show during the
        // slide-out starts a new avatar show.
        _isShowing = false;
        HOTween.To(_currentAnimationContainer.transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", _hidePosition)
                .Ease(EaseType.EaseInCubic)
                .OnComplete(() => {
                    // On finishing, the whole container is deactivated, base HideComplete runs,
                    // and then the stored avatar callback runs. The callback is copied and cleared
                    // before it is invoked, so one hide fires it at most once.
                    _container.gameObject.SetActive(false);
                    HideComplete();
                    var hideCallback = _avatarHideCallback;
                    _avatarHideCallback = null;
                    if (hideCallback != null)
                    {
                        hideCallback();
                    }
                }));
    }
}

public class MiniGameTalkCharacterCutin : MiniGameTalkCharacterBase
{
    public override void Awake()
    {
        base.Awake();
        var state = MiniGameHelper.GetMiniGameState();
        // Only the container matching the character type stays active; the other is deactivated
        // here, once at Awake.
        switch (state.miniGame.characterType)
        {
            case CharacterType.Avatar:
                _characterContainer.gameObject.SetActive(false);
                _avatarContainer.gameObject.SetActive(true);
                break;
            default:
                _characterContainer.gameObject.SetActive(true);
                _avatarContainer.gameObject.SetActive(false);
                break;
        }
    }

    public override void Speak(int characterId,
        string serif,
        string name,
        CharacterExpression expression,
        bool cheek,
        int voiceNumber,
        bool showNextMark = false,
        SpeakCompleteDelegate speakCallback = null,
        Fukidashi.FukidashiColor fukidashiColor = Fukidashi.FukidashiColor.Brown)
    {
        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.characterType)
        {
            // An avatar has no balloon, so speech ends at once: the callback runs immediately and
            // nothing is displayed.
            case CharacterType.Avatar:
                if (speakCallback != null)
                {
                    speakCallback();
                }
                break;
            default:
                base.Speak(characterId, serif, name, expression, cheek, voiceNumber, showNextMark, speakCallback, fukidashiColor);
                break;
        }
    }

    /// <summary>
    /// For characters, this override moves the outer _container rather than the animation
    /// container. It tweens _container from _hidePosition to _defaultPosition, the point Setup read
    /// from the animation container. The avatar path defers to the base class.
    /// </summary>
    protected override void ShowAnimation()
    {
        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.characterType)
        {
            case CharacterType.Avatar:
                base.ShowAnimation();
                break;
            default:
                _characterShowing.transform.parent = _characterIntoContainer;
                _characterShowing.transform.localPosition = Vector3.zero;
                _characterShowing.transform.localScale = _flip ? new Vector3(-1, 1, 1) : Vector3.one;
                _container.transform.localPosition = _hidePosition;
                _container.gameObject.SetActive(false);
                _container.gameObject.SetActive(true);
                HOTween.To(_container.transform, 0.3f,
                    new TweenParms()
                        .Prop("localPosition", _defaultPosition)
                        .Ease(EaseType.EaseOutCubic)
                        .OnComplete(ShowComplete));
                break;
        }
    }

    protected override void HideAnimation()
    {
        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.characterType)
        {
            case CharacterType.Avatar:
                base.HideAnimation();
                break;
            default:
                // The character slide-out uses EaseInOutQuart and calls HideComplete directly.
                // Unlike the base version, it does not deactivate _container or clear _isShowing.
                HOTween.To(_container.transform, 0.3f,
                    new TweenParms()
                        .Prop("localPosition", _hidePosition)
                        .Ease(EaseType.EaseInOutQuart)
                        .OnComplete(HideComplete));
                break;
        }
    }
}
