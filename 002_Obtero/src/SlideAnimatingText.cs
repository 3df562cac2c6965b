/*
 * Scrolls a UILabel by _movingDirection once per frame while the label is wider or taller than
 * _slideConditionSize. Calibration records the rest position and sets the label one full width or
 * height off that point, opposite the direction of travel. Update stops once the label has
 * travelled its own size past the rest point and returns it to that offset start. With
 * _startSlide, the label is then tweened back to the rest point, pauses for _stopTime, and
 * scrolling resumes from there. Play, Stop, Resume and Reset switch isPlaying and the rest
 * position.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using Beltelio.Scene;

public class SlideAnimatingText : BaseScript
{
	[SerializeField]
	private UILabel _textBody = null;

	/// <summary>
	/// スライドを開始する時のwidth
	/// </summary>
	[SerializeField]
	private Vector2 _slideConditionSize = Vector2.zero;

	/// <summary>
	/// 移動方向
	/// </summary>
	[SerializeField]
	private Vector2 _movingDirection = Vector3.zero;

	/// <summary>
	/// 最初示すテキストから始める
	/// </summary>
	[SerializeField]
	private bool _startWithEmpty = true;

	[SerializeField]
	private bool _startOnAwake = false;

	/// <summary>
	/// テキストがスライドか
	/// </summary>
	[SerializeField]
	private bool _startSlide = false;

	[SerializeField]
	private float _stopTime = 0f;	

	/// <summary>
	/// Recorded once, by the first Play, Resume or Calibration, and used afterwards as the rest
	/// point for every offset and reset.
	/// </summary>
	private Vector3? _initialPosition = null;
	/// <summary>
	/// True while the return tween and the pause run; Update moves nothing during that time.
	/// </summary>
	private bool _isSliding = false;

	public string text
	{
		set{ _textBody.text = value; }
		get{ return _textBody.text; }
	}
	
	public bool isPlaying { get; private set;}

	private Tweener _tweener;

	public Vector2 slideConditionSize
	{
		set {
			if (!_slideConditionSize.Equals(value)) {
				_slideConditionSize = value;
				// When the new size is smaller than the label along an axis it moves on, Start is
				// called.
				if ( (_slideConditionSize.x < _textBody.width && _movingDirection.x != 0f ) ||
					 (_slideConditionSize.y < _textBody.height && _movingDirection.y != 0f )) {
						Start();
				}
			}
		}
		get {
			return _slideConditionSize;
		}
	}

	public Vector2 movingDirection
	{
		set {
			if (!_movingDirection.Equals(value) ) {
				Calibration();//位置を戻す
				// Calibration runs with the old direction before the new one is stored.
				_movingDirection = value;
			}
		}
		get{ return _movingDirection; }
	}

	public override void Awake ()
	{
		base.Awake ();

		if (_textBody == null) {
			_textBody = GetComponent<UILabel> ();
		}
		if (_textBody == null) {
			enabled = false;		
			return;
		}

		// A label on another object that is not directly under this one is re-parented here at
		// zero offset and unit scale.
		if (_textBody.transform.parent != transform && _textBody.gameObject != gameObject) {
			_textBody.transform.parent = transform;
			_textBody.transform.localPosition = Vector3.zero;
			_textBody.transform.localScale = Vector3.one;
		}

		if (_startOnAwake) {
			Play ();
		}
	}

	public void Play ()
	{
		if (_textBody == null) {
			return;
		}

		_isSliding = false;

		// With _startWithEmpty the label is placed at its offset start, and with _startSlide it is
		// first tweened to the rest point; otherwise scrolling starts from wherever the label is
		// now.
		if (_startWithEmpty) {
			Calibration ();

			if (_startSlide) {
				SlideToInitialPosition ();
				_isSliding = true;
			}
		} else {
			if (!_initialPosition.HasValue) {
				_initialPosition = _textBody.transform.localPosition;
			}
		}
		isPlaying = true;
	}

	public void Stop ()
	{
		isPlaying = false;
	}

	public void Resume ()
	{
		if (_textBody == null) {
			return;
		}
		if (!isPlaying ) {
			if (!_initialPosition.HasValue) {
				Calibration ();
			}
			isPlaying = true;
		}
	}

	public void Reset ()
	{
		if (_textBody == null) {
			return;
		}
		isPlaying = false;
		_isSliding = false;

		if ( _initialPosition.HasValue ) {
			_textBody.transform.localPosition = (Vector3)_initialPosition;
		}
	}

	private void Calibration ()
	{
		if ( !_initialPosition.HasValue ) {
			_initialPosition = _textBody.transform.localPosition;
		}

		if (!Vector2.zero.Equals(_movingDirection)) {
			// Direction (-2, 0), label width 300, condition width 200: timeX is 150 and timeY is
			// 0, so the x branch runs and endPos.x becomes +300, and the label starts 300 to the
			// right of its rest point.
			if (_slideConditionSize.x < _textBody.width  || _slideConditionSize.y < _textBody.height) {
				var endPos = Vector3.zero;
				var dirX = Mathf.Abs(_movingDirection.x);
				var dirY = Mathf.Abs(_movingDirection.y);
				var timeX = dirX > 0f? (_textBody.width / dirX ): 0f;
				var timeY = dirY > 0f? (_textBody.height / dirY): 0f;
				// y is chosen when there is no x movement, or when crossing along y takes no
				// longer than crossing along x.
				if ( timeX == 0 || ((timeY != 0) && (timeX >= timeY)) ) {
					endPos.y += _movingDirection.y > 0f? -_textBody.height: _textBody.height;
				}else{
					endPos.x += _movingDirection.x > 0f? -_textBody.width: _textBody.width;
				}
				_textBody.transform.localPosition = (Vector3)_initialPosition + endPos;
				return;
			}
		}
		_textBody.transform.localPosition = (Vector3)_initialPosition;
	}

	private void Update ()
	{
		if ( !isPlaying ) {
			return;
		}

		if (_isSliding) {
			return;
		}

		// With no direction, or a label that fits both sizes, playing stops and the label goes
		// back to the rest point.
		if (Vector2.zero.Equals(_movingDirection) || (_slideConditionSize.x >= _textBody.width && _slideConditionSize.y >= _textBody.height)) {
			isPlaying = false;
			Calibration ();
			return;
		}

		// One fixed step per frame, not scaled by frame time.
		_textBody.transform.Translate(_movingDirection);
		var pos = _textBody.transform.localPosition;
		var initialPositionRef = (Vector3)_initialPosition;
		bool moveEnd = false;
		// Travel ends once the label is its own width past the rest point along x; y is checked
		// only when x has not ended. In the earlier example, at 2 per frame from +300, it ends at
		// -300 after 300 frames.
		if (_movingDirection.x > 0f) {
			if (_textBody.width <= (pos.x - initialPositionRef.x)) {
				moveEnd = true;	
			}
		} else if (_movingDirection.x < 0f) {
			if (_textBody.width <= (initialPositionRef.x - pos.x)) {
				moveEnd = true;
			}
		}

		if (!moveEnd && _movingDirection.y != 0) {
			if (_movingDirection.y > 0f) {
				if (_textBody.height <= (pos.y - initialPositionRef.y)) {
					moveEnd = true;	
				}
			} else if (_movingDirection.y < 0f) {
				if (_textBody.height <= (initialPositionRef.y - pos.y)) {
					moveEnd = true;
				}
			}
		}

		if (moveEnd) {
			Calibration ();

			// Without _startSlide the label restarts from the offset start; with it, the label
			// first slides to the rest point.
			if (_startSlide) {
				SlideToInitialPosition ();
				_isSliding = true;
			}
		}
	}

	private void SlideToInitialPosition ()
	{
		StartCoroutine (CoSlideToInitialPosition ());
	}

	private IEnumerator CoSlideToInitialPosition ()
	{
		// A tween still running is completed first, and one frame passes before the new 0.75 s
		// tween to the rest point starts.
		if (_tweener != null) {
			_tweener.Complete ();
		}
		yield return 0;

		var parms = new TweenParms ()
			.Prop ("localPosition", _initialPosition)
			.Ease (EaseType.EaseInOutExpo)
			.OnComplete (() => {
				// StartCoroutine needs a live, active object, so the pause is skipped otherwise.
				if (!isDestroiedObject && gameObject.activeInHierarchy) {
					StartCoroutine(CoOnCompleteSlide ());	
				}
		});
		_tweener = HOTween.To (_textBody.gameObject.transform, 0.75f, parms);
	}

	private IEnumerator CoOnCompleteSlide ()
	{
		// After _stopTime, clearing the flag lets Update scroll again from the rest point.
		yield return new WaitForSeconds (_stopTime);
		_isSliding = false;
	}
}
