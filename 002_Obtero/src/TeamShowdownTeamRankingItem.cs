/*
 * Drives one row of the ranking board. It shows a team name and points, marks its fixed rank with
 * a sprite or a number, blinks its colors on request, and slides sideways between its home
 * position and a point 410 units to the left. Each slide starts after a delay through Unity's
 * Invoke, then runs a HOTween tween whose completion fires the caller's one-shot callback. The
 * home position is captured the first time a setup, slide or hide needs it.
 */
using Holoville.HOTween;
using Beltelio.Util;
using UnityEngine;

public class TeamShowdownTeamRankingItem : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private UILabel _teamName;

	[SerializeField]
	private UILabel _bpNumber;

	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private UISprite _indexIcon;

	[SerializeField]
	private UILabel _indexLabel;

	/// <summary>
	/// The rank shown by this row, set in the inspector rather than from the data passed to Setup.
	/// </summary>
	[SerializeField]
	private int _index;

	private const float _blinkTime = 0.3f;
	private const string _indexIconPrefix = "rank_marker_";

	private readonly Color[] _blinkColors = new Color[] {
		ColorUtil.HexToColor ("ffff66"),
		Color.white,
	};
	private readonly Color[] _blinkTextColors = new Color[] {
		ColorUtil.HexToColor ("bb1100"),
		ColorUtil.HexToColor ("440000"),
	};

	private readonly Vector3 _slideOutDelta = new Vector3 (-410.0f, 0.0f, 0.0f);


	public delegate void CompleteDelegate ();

	private bool _enableBlink;
	private float _nextBlink;
	private int _currentColorIndex;

	private Transform _cacheTransform;
	private Vector3? _originPosition;
	private CompleteDelegate _onSlideInComplete;
	private CompleteDelegate _onSlideOutComplete;


	public void Setup (string teamName, long battlePoint)
	{
		_teamName.text = teamName;
		_bpNumber.text = battlePoint.ToString ();

		InitCacheValue ();

		// Ranks 1 to 3 get a marker sprite, so rank 2 uses "rank_marker_2"; any other value,
		// including 0, shows the number as text.
		switch (_index)
		{
			case 1:
			case 2:
			case 3:
				_indexIcon.gameObject.SetActive (true);
				_indexLabel.gameObject.SetActive (false);
				_indexIcon.spriteName = _indexIconPrefix + _index.ToString ();
				break;

			default:
				_indexIcon.gameObject.SetActive (false);
				_indexLabel.gameObject.SetActive (true);
				_indexLabel.text = _index.ToString ();
				break;
		}

		StopBlink ();
	}

	private void InitCacheValue()
	{
		_cacheTransform = transform;
		if (_originPosition == null)
		{
			_originPosition = _cacheTransform.localPosition;
		}
	}

	public void StartBlink ()
	{
		_enableBlink = true;
		// Starting at index 1 with the next blink due now makes the first Update flip to index 0,
		// so the highlight colors appear at once.
		_currentColorIndex = 1;
		_nextBlink = Time.realtimeSinceStartup;
	}

	public void StopBlink ()
	{
		_enableBlink = false;
		_background.color = Color.white;
	}

	private void Update ()
	{
		if (!_enableBlink)
		{
			return;
		}

		// Uses real time, so blinking keeps its 0.3 second rhythm even when the time scale
		// changes.
		if (Time.realtimeSinceStartup >= _nextBlink)
		{
			_currentColorIndex = 1 - _currentColorIndex;
			_background.color = _blinkColors [_currentColorIndex];
			_teamName.color = _blinkTextColors [_currentColorIndex];
			_bpNumber.color = _blinkTextColors [_currentColorIndex];
			_nextBlink = Time.realtimeSinceStartup + _blinkTime;
		}
	}

	public void SlideIn (float delay = 0.0f, CompleteDelegate onComplete = null)
	{
		_onSlideInComplete = onComplete;

		if (_originPosition == null)
		{
			InitCacheValue ();
		}

		HOTween.Kill (_cacheTransform);

		// Cancelling first keeps only the latest delayed start; Invoke finds the method by name,
		// so renaming StartSlideIn stops the slide from running.
		CancelInvoke ("StartSlideIn");
		Invoke ("StartSlideIn", delay);
	}

	private void StartSlideIn ()
	{
		HOTween.Kill (_cacheTransform);
		HOTween.To (_cacheTransform, 0.4f, new TweenParms ()
			.Prop ("localPosition", _originPosition.Value)
			.Ease (EaseType.EaseOutBack)
			.OnComplete (OnSlideInComplete));
	}

	private void OnSlideInComplete ()
	{
		if (_onSlideInComplete != null)
		{
			_onSlideInComplete.Invoke ();
			_onSlideInComplete = null;
		}
	}

	public void SlideOut (float delay = 0.0f, CompleteDelegate onComplete = null)
	{
		if (_originPosition == null)
		{
			InitCacheValue ();
		}

		_onSlideOutComplete = onComplete;

		CancelInvoke ("StartSlideOut");
		Invoke ("StartSlideOut", delay);
	}

	private void StartSlideOut ()
	{
		HOTween.Kill (_cacheTransform);

		Vector3 outPosition = _originPosition.Value + _slideOutDelta;

		HOTween.To (_cacheTransform, 0.4f, new TweenParms ()
			.Prop ("localPosition", outPosition)
			.Ease (EaseType.EaseInBack)
			.OnComplete (OnSlideOutComplete));
	}

	private void OnSlideOutComplete ()
	{
		if (_onSlideOutComplete != null)
		{
			_onSlideOutComplete.Invoke ();
			_onSlideOutComplete = null;
		}
	}

	public void Hide ()
	{
		if (_originPosition == null)
		{
			InitCacheValue ();
		}

		// Parks the row at its slid-out spot so that a following SlideIn moves it in from the
		// left.
		_cacheTransform.localPosition = _originPosition.Value + _slideOutDelta;
	}

	public override void Format ()
	{
		base.Format ();
		_onSlideInComplete = null;
		_onSlideOutComplete = null;
	}
}
