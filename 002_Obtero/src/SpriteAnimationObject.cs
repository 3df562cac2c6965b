/*
 * Plays the same atlas frame animation as the interval variant, but with no pauses and two
 * additions. One is a one-shot callback fired when playback reaches a chosen frame index. The
 * other is _animationStopCount, which ends a looping animation after that many frame steps. Format
 * re-picks the start frame and displays it, so a used object can be reset. Awake creates a child
 * UISprite when none is assigned, before collecting frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

public class SpriteAnimationObject : BaseScript
{
	#region Member
	public delegate void OnCompleteDelegate();

	[SerializeField]
	private string _prefix;

	[SerializeField]
	private UISprite _sprite;

	[SerializeField]
	private int _fps;

	[SerializeField]
	private bool _loop;

	[SerializeField]
	private bool _autoPlay;

	[SerializeField]
	private int _startFrame;

	[SerializeField]
	private bool _startFrameRandom;

	[SerializeField]
	private bool _hide;

	[SerializeField]
	private int _animationStopCount;

	private int _depth;

	private bool _active;
	
	private List<string> _spriteNames;

	private int _count;

	private float _delta;

	private bool _isPlay;

	private int _stopCount;

	private int _frameCompleteIndex;

	private OnCompleteDelegate _onFrameComplete;

	private OnCompleteDelegate _onComplete;
	#endregion

	#region プロパティ
	public int animationStopCount
	{
		get { return _animationStopCount; }
		set { _animationStopCount = value; }
	}

	public int depth
	{
		get { return _depth; }
		set
		{
			_depth = value;
			_sprite.depth = _depth;
		}
	}

	public string prefix
	{
		get { return _prefix; }
		set
		{
			_prefix = value;
			GetPrefixSprites();
		}
	}
	#endregion

	#region Public
	public override void Awake()
	{
		base.Awake();

		_spriteNames = new List<string>();
		// as the prefab filled: the sprite it animates
		if (_sprite == null) _sprite = NGUITools.AddChild<UISprite>(gameObject);
		GetPrefixSprites();

		_active = _autoPlay;

		_sprite.enabled = false;

		_stopCount = 0;

		if (_startFrameRandom)
		{
			// Storing the random pick in _startFrame lets Init, which resets the frame to
			// _startFrame, keep the same start.
			_startFrame = UnityEngine.Random.Range(0, _spriteNames.Count - 1);
			_count = _startFrame;
		}
		else
		{
			_count = _startFrame;
		}
	}

	public override void Init()
	{
		base.Init();

		if (_autoPlay)
		{
			_count = _startFrame;
			_sprite.enabled = true;
		}

		if (!_isPlay)
		{
			_active = _autoPlay;
		}
		else
		{
			_isPlay = false;
		}
	}

	public override void Format()
	{
		base.Format();

		if (_startFrameRandom)
		{
			_startFrame = UnityEngine.Random.Range(0, _spriteNames.Count - 1);
			_count = _startFrame;
		}
		else
		{
			_count = _startFrame;
		}

		// Guarded, so an empty frame list leaves the sprite untouched.
		if (0 < _spriteNames.Count)
		{
			_sprite.spriteName = _spriteNames[_count];
			_sprite.MakePixelPerfect();
		}
	}

	private void GetPrefixSprites()
	{
		_spriteNames = new List<string>();
		List<UISpriteData> list = _sprite.atlas.spriteList;
		
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			UISpriteData sprite = list[i];

			if (String.IsNullOrEmpty(_prefix) || sprite.name.StartsWith(_prefix))
			{
				_spriteNames.Add(sprite.name);
			}
		}

		_spriteNames.Sort();
		
		if (_spriteNames.Count > 0)
		{
			_sprite.spriteName = _spriteNames[0];
		}
	}

	public void Play(OnCompleteDelegate onComplete)
	{
		_onComplete = onComplete;
		Play();
	}

	public void Play(OnCompleteDelegate onFrameComplete, int frameCompleteIndex)
	{
		_onFrameComplete = onFrameComplete;
		// The index is compared after the frame advances and wraps, so index 0 fires on the step
		// that completes a cycle.
		_frameCompleteIndex = frameCompleteIndex;
		Play();
	}

	public void Play()
	{
		_active = true;
		_count = 0;
		_sprite.spriteName = _spriteNames[0];
		_isPlay = true;
		_sprite.enabled = true;
	}

	public void Play(int i)
	{
		_active = true;
		_count = i;
		_sprite.spriteName = _spriteNames[i];
		_isPlay = true;
		_sprite.enabled = true;
	}

	public void Stop()
	{
		_active = false;
	}
	#endregion

	#region Private
	private void Update()
	{
		if (_active && _spriteNames.Count > 1 && Application.isPlaying)
		{
			if (_fps > 0.0f)
			{
				_delta += Time.deltaTime;

				float invFps = 1f / _fps;

				if (invFps < _delta)
				{
					_delta = (invFps > 0f) ? (_delta - invFps) : 0f;

					// ループ完了
					if( ++_count >= _spriteNames.Count )
					{
						_count = 0;
						_active = _loop;

						if (_hide)
						{
							_sprite.enabled = false;
						}

						if (_onComplete != null)
						{
							_onComplete();
							_onComplete = null;
						}
					}
					
					if (_count == _frameCompleteIndex)
					{
						// Resetting to 0 and clearing the callback means later wraps still match
						// the index but find nothing to call.
						_frameCompleteIndex = 0;
						if (_onFrameComplete != null)
						{
							_onFrameComplete();
							_onFrameComplete = null;
						}
					}

					if (_active)
					{
						_sprite.spriteName = _spriteNames[_count];
						_sprite.MakePixelPerfect();
					}

					// _stopCount counts frame steps from Awake. Once it reaches
					// _animationStopCount, playback stops at once: a count of 12 at 6 fps ends
					// after about two seconds.
					if (_animationStopCount > 0 && _loop)
					{
						if (++_stopCount >= _animationStopCount)
						{
							// _loop stays false afterwards, so later Play calls run a single
							// cycle.
							_loop = false;
							_active = _loop;
						}
					}
				}
			}
		}
	}
	#endregion
}
