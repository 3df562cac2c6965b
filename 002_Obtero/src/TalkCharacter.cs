/*
 * Runs one on-screen speaker. It slides a CharacterPicture in from a hidden offset, swaps it for
 * another character, slides it out again, and has _fukidashi play lines while the picture speaks.
 * Each character id gets one picture, built from a Resources prefab and cached, so later shows
 * only reactivate it. Show goes through CoShow, which waits on a flag shared by every instance.
 * CoShow then either updates the current picture or hides it and shows the new one, and completion
 * reaches callers through stored delegates. Speak adds a serial number on top of Show so only the
 * newest line's timer fires its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using static Obtero.Const;
using Beltelio.Scene;
using Beltelio.Util;

public class TalkCharacter : BaseScript
{
	private const float _verticalMovement = 10f;

	[SerializeField] private Fukidashi fukidashiPrefab;
	[SerializeField] public Fukidashi _fukidashi;
	/// <summary>
	/// Resting depth given to the picture at the end of the frame its show completes;
	/// _depthWhenShow applies only while it is entering.
	/// </summary>
	[SerializeField] private int depth;
	[SerializeField] private int _depthWhenShow = 5;
	[SerializeField] protected bool _flip;
	[SerializeField] private CharacterPicture.Size _size;
    [SerializeField] private int _limitLeft;
    [SerializeField] private int _limitRight;

    [SerializeField] protected Vector3 _hidePosition = Vector3.zero;
    [SerializeField] private Vector3 _fukidashiPosition = Vector3.zero;

    protected ShowCompleteDelegate _showCallback;
    private HideCompleteDelegate _hideCallback;
    private SpeakCompleteDelegate _speakCallback;
    public Vector3 speakingPosition { get; private set; }
    public Vector3 hearingPosition { get; private set; }

    /// <summary>
    /// Pictures cached by character id. Hidden ones are deactivated, not destroyed, until Format
    /// destroys them all.
    /// </summary>
    private Dictionary<int, CharacterPicture> _characterPictures = new Dictionary<int, CharacterPicture>();

    /// <summary>
    /// Bumped by every Speak so a CoSpeak timer started for an older line can tell it is stale.
    /// </summary>
    private int _speakSerial = 0;

    protected CharacterPicture _characterShowing = null;
    private bool _currentCheek = false;
    public bool existCharacterPicture { get { return _characterShowing != null; } }
    public int characterId { get; private set; }
    public CharacterPicture characterShowing { get { return _characterShowing; } }

    /// <summary>
    /// Static, so every TalkCharacter shares it: across all instances, only one CoShow at a time
    /// gets past its wait loop.
    /// </summary>
    private static bool _isCalledShow = false;

    private CharacterExpression _currentExpression = CharacterExpression.Normal;
    /// <summary>
    /// Picture sliding out, kept apart from _characterShowing so a new show can start while the old
    /// one leaves.
    /// </summary>
    private CharacterPicture _characterHidding;
    public bool isSpeaking
    {
        get
        {
            if (_fukidashi != null)
            {
                return _fukidashi.isPlaying;
            }
            return false;
        }
    }

    public override void Init()
    {
        base.Init();
        
        // The position held at Init becomes the speaking position, which Format restores.
        this.speakingPosition = base.transform.localPosition;
        // With speakingPosition (0, 100, 0), hearingPosition becomes (0, 90, 0).
        this.hearingPosition = new Vector3(this.speakingPosition.x, this.speakingPosition.y - _verticalMovement, this.speakingPosition.z);

        // A _fukidashi set in the inspector is used as is; otherwise one is cloned under this
        // transform.
        if (_fukidashi == null)
        {
            _fukidashi = fukidashiPrefab.CloneGameObject(this.transform);
            _fukidashi.transform.localPosition = _fukidashiPosition;
        }
    }

    public override void Format()
    {
        // Undoes all shows: id 0 means nobody is shown, and every cached picture is destroyed, so
        // the next show builds a fresh one.
        this.transform.localPosition = this.speakingPosition;

        characterId = 0;
        _characterShowing = null;
        _characterHidding = null;
        foreach (var pictures in _characterPictures.Values)
        {
            GameObject.Destroy(pictures.gameObject);
        }
        _characterPictures.Clear();
        base.Format();
    }

    public virtual void Show(int characterId, CharacterExpression expression = CharacterExpression.Normal, bool cheek = false, ShowCompleteDelegate callback = null)
    {
        StartCoroutine(CoShow(characterId, expression, cheek, callback));
    }

    public IEnumerator CoShow(int characterId, CharacterExpression expression = CharacterExpression.Normal, bool cheek = false, ShowCompleteDelegate callback = null)
    {
        while (_isCalledShow) yield return 0;
        // Both exits below reset the flag, and a show waiting in the loop above proceeds only
        // after that.
        _isCalledShow = true;

        _currentExpression = expression;
        _currentCheek = cheek;
        // Same id: no new picture is made; only expression and cheek change, and the callback runs
        // at once.
        if (this.characterId == characterId)
        {
            if (_characterShowing != null)
            {
                _characterShowing.expressionType = _currentExpression;
                _characterShowing.activeCheek = _currentCheek;
            }
            if (callback != null)
            {
                callback();
            }
            _isCalledShow = false;
            yield break;
        }

        // Stored rather than passed on, because ShowComplete, reached later from the tween, is
        // what calls it.
        _showCallback = callback;
        // A nonzero id means someone is on screen, so that picture leaves first; with 0 the new
        // one shows straight away.
        if (this.characterId != 0)
        {
            yield return StartCoroutine(CoHideThenShow(characterId));
        }
        else
        {
            this.characterId = characterId;
            yield return StartCoroutine(ShowInternal());
        }

        _isCalledShow = false;
    }

    private IEnumerator CoHideThenShow(int characterId)
    {
        this.Hide();
        // Fixed 0.3 s pause before the new id is set and shown; the hide started above is not
        // awaited.
        yield return new WaitForSeconds(0.3f);
        this.characterId = characterId;
        yield return StartCoroutine(ShowInternal());
    }

    private IEnumerator ShowInternal()
    {
        var firstTime = false;
        // TryGetValue also writes the cached picture, or null, into _characterShowing.
        if ( _characterPictures.TryGetValue(this.characterId, out _characterShowing) == false)
        {
            firstTime = true;

            var res = Resources.Load("Prefabs/Talk/CharacterPicture") as GameObject;
            if (res == null)
            {
                Debug.LogError("prefab not found");
                // On a missing prefab the show still completes, so _showCallback runs and CoShow
                // can release its flag.
                this.ShowComplete();
                yield break;
            }

            var prefab = res.GetComponent<CharacterPicture>();
            _characterShowing = prefab.CloneGameObject(this.transform);

            // With _flip the limits are negated and swapped: left -200 and right 300 become -300
            // and 200, mirroring the range along with the picture.
            _characterShowing.SetUp(this.characterId, _size, ((_flip) ? -_limitRight : _limitLeft), ((_flip) ? -_limitLeft : _limitRight), _flip);
            _characterPictures.Add(this.characterId, _characterShowing);

            // New pictures start at the hidden offset, so ShowAnimation has somewhere to tween
            // them in from.
            _characterShowing.transform.localPosition = _hidePosition;

            if (_flip)
            {
                _characterShowing.transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        _characterShowing.gameObject.SetActive(true);

        _characterShowing.expressionType = _currentExpression;
        _characterShowing.activeCheek = _currentCheek;
        // Raised depth while entering; DelayResetDepth lowers it once the show completes.
        _characterShowing.depth = _depthWhenShow;

        // Waits while the picture loads; the null check covers a Hide that clears
        // _characterShowing in the meantime.
        while (_characterShowing != null && _characterShowing.isLoading)
        {
            yield return null;
        }

		// 初めて表示する場合は
		// 一連の初期化処理を直前に初期化したキャラクターに反映されるのを忘れない為に１フレーム追加で待つ
		if (firstTime)
		{
			yield return null;
		}

        ShowAnimation();
    }

    virtual protected void ShowAnimation()
    {
        if (_characterShowing != null)
        {
            // Tweens from wherever the picture is to this transform's origin over 0.3 s,
            // overshooting slightly with EaseOutBack.
            HOTween.To(_characterShowing.transform, 0.3f, new TweenParms()
                .Prop("localPosition", Vector3.zero)
                .Ease(EaseType.EaseOutBack)
                .OnComplete(() =>
                {
                    ShowComplete();
                }));
        }
        else
        {
            ShowComplete();
        }
    }

    protected void ShowComplete()
    {
        if (_characterShowing != null)
        {
            StartCoroutine(DelayResetDepth());
        }
        if (_showCallback != null)
        {
            _showCallback();
        }
    }

    IEnumerator DelayResetDepth()
    {
        yield return new WaitForEndOfFrame();
        if (_characterShowing != null)
        {
            _characterShowing.depth = depth;
        }
    }

    /// <summary>
    /// Clears characterId at once, so a Show arriving during the hide counts as a fresh show. A
    /// previous hide still tweening is forced to its end before the current picture takes its place
    /// in _characterHidding.
    /// </summary>
    virtual public void Hide(HideCompleteDelegate callback = null)
    {
		characterId = 0;
		
		if (_characterShowing == null)
		{
			if (callback != null) callback();
			return;
		}

		if(_characterHidding != null)
		{
			HOTween.Complete(_characterHidding.transform);
		}

        _characterHidding = _characterShowing;
        _characterShowing = null;

        if (_fukidashi != null)
        {
            // The picture slides out only after _fukidashi's hide calls back. If _characterHidding
            // was cleared by then, the caller's callback runs with no animation.
            _fukidashi.Hide(()=>{
                if(_characterHidding == null)
                {
                    if (callback != null) callback();
                    return;
                }

                // A show tween still running is ended first so two tweens do not drive
                // localPosition at once.
                if(HOTween.IsTweening(_characterHidding.transform))
                {
                    HOTween.Complete(_characterHidding.transform);
                }
                
                // Kept for HideComplete; a second Hide before that point replaces it.
                _hideCallback = callback;
                HideAnimation();
            }, true);
        }
        else if (callback != null)
        {
            // Without _fukidashi no animation runs and the picture stays in _characterHidding.
            callback();
        }
    }

    virtual protected void HideAnimation()
    {
        HOTween.To(_characterHidding.transform, 0.3f, new TweenParms()
            .Prop("localPosition", _hidePosition)
            .Ease(EaseType.EaseInBack)
            .OnComplete(() =>
            {
                HideComplete();
            }));
    }

    protected void HideComplete()
    {
        if(_characterHidding != null)
        {
        	// Deactivated, not destroyed, so ShowInternal can reuse it from the cache.
        	_characterHidding.gameObject.SetActive(false);
        	_characterHidding = null;
        }

        if (_hideCallback != null)
        {
            _hideCallback();
            _hideCallback = null;
        }
    }

	/// <summary>
	/// Shows the speaker, then plays the line once the show completes. The callback fires once:
	/// from CoSpeak after the line's duration, or from CompleteSpeaking or StopSpeaking, whichever
	/// comes first.
	/// </summary>
	virtual public void Speak(int characterId, string serif, string name, CharacterExpression expression, bool cheek, int voiceNumber, bool showNextMark = false, SpeakCompleteDelegate speakCallback = null, Fukidashi.FukidashiColor fukidashiColor = Fukidashi.FukidashiColor.Brown )
	{
        _speakCallback = speakCallback;
        _speakSerial++;

		Show(characterId, expression, cheek, () =>
		{
			// This call had a callback but _speakCallback is already null, so it was fired or
			// replaced by a later Speak, and this stale line is dropped. Calls made without a
			// callback never take this exit.
			if (speakCallback != null && _speakCallback == null) return;

			// An empty line finishes right after the show.
			if (string.IsNullOrEmpty(serif))
			{
				if (_speakCallback != null)
				{
					_speakCallback();
					_speakCallback = null;
				}
			}
            else if (_fukidashi != null)
            {
                // A voice number of 0 or below plays no voice.
                if(0 < voiceNumber)
                {
                    SoundManager.Instance.PlayCharacterVoice(voiceNumber);
                }
                // Play returns how long the line takes; the picture speaks for that time and
                // CoSpeak waits it out.
                float duration = _fukidashi.Play(serif, name, 0.02f, showNextMark, fukidashiColor);
                if (_characterShowing != null)
                {
                    _characterShowing.Speak(duration);
                }
                StartCoroutine(CoSpeak(duration));
            }
		});
	}

    private IEnumerator CoSpeak(float duration)
    {
        // If Speak sets serial 3 and a second Speak sets 4 before this wait ends, the first timer
        // sees 3 != 4 and does nothing.
        int serial = _speakSerial;
        yield return new WaitForSeconds(duration);
        if (serial == _speakSerial && _speakCallback != null) {
            _speakCallback();
            _speakCallback = null;
        }
    }

    /// <summary>
    /// Jumps the line to its end and fires the pending callback at once.
    /// </summary>
    public void CompleteSpeaking()
    {
        if (_fukidashi != null)
        {
            _fukidashi.Complete();
        }
        if (_speakCallback != null)
        {
            _speakCallback();
            _speakCallback = null;
        }
		if (_characterShowing != null)
		{
			_characterShowing.StopSpeaking();
		}
    }

    /// <summary>
    /// Unlike CompleteSpeaking, this also hides _fukidashi; the callback runs before the hide.
    /// </summary>
    public void StopSpeaking()
    {
        if (_speakCallback != null)
        {
            _speakCallback();
            _speakCallback = null;
        }
        if (_fukidashi != null)
        {
            _fukidashi.Hide(null, true);
        }
        if (_characterShowing != null)
        {
            _characterShowing.StopSpeaking();
        }
    }

    public delegate void HideCompleteDelegate();
    public delegate void ShowCompleteDelegate();
    public delegate void SpeakCompleteDelegate();
}
