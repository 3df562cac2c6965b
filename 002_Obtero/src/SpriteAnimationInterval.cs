/*
 * Plays a frame animation on a UISprite by cycling through the atlas sprites whose names start
 * with _prefix, sorted by name, at _fps frames per second. Update advances one frame each time the
 * accumulated delta time passes 1/_fps. At the end of a cycle it rewinds to frame 0, keeps running
 * only when looping, can hide the sprite and fires the one-shot completion callback. When looping
 * with a positive _intervalTime, it pauses for that many seconds before the next cycle. Play flags
 * _isPlay, so a following Init leaves _active as Play set it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

public class SpriteAnimationInterval : BaseScript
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
	private float _intervalTime;
	
	private int _depth;

	private bool _active;

	private List<string> _spriteNames;

	private int _count;

	private float _delta;

	private bool _isPlay;

	private float _passingIntervalTime;

	private bool _inInterval;

	private OnCompleteDelegate _onComplete;
	#endregion

	#region プロパティ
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
		GetPrefixSprites();

		if (_startFrameRandom)
		{
			_count = UnityEngine.Random.Range(0, _spriteNames.Count - 1);
		}
		else
		{
			_count = _startFrame;
		}

		_active = _autoPlay;

		// The sprite stays hidden until Init with _autoPlay or a Play call enables it.
		_sprite.enabled = false;

		_passingIntervalTime = 0;
		_inInterval = false;
	}

	public override void Init()
	{
		base.Init();

		if (_autoPlay)
		{
			// With _autoPlay, Init resets the frame to _startFrame, which replaces a random start
			// chosen in Awake.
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

	private void GetPrefixSprites()
	{
		_spriteNames = new List<string>();
		List<UISpriteData> list = _sprite.atlas.spriteList;
		
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			UISpriteData sprite = list[i];

			// A null or empty prefix matches every sprite in the atlas.
			if (String.IsNullOrEmpty(_prefix) || sprite.name.StartsWith(_prefix))
			{
				_spriteNames.Add(sprite.name);
			}
		}

		_spriteNames.Sort();
		
		if (_spriteNames.Count > 0)
		{
			// Shows the first sorted frame at once, so the sprite has a valid name before playback
			// starts.
			_sprite.spriteName = _spriteNames[0];
		}
	}

	public void Play(OnCompleteDelegate onComplete)
	{
		_onComplete = onComplete;
		Play();
	}

	public void Play()
	{
		_active = true;
		_count = 0;
		// Needs at least one matching sprite; indexing an empty list throws.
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
		if (_inInterval)
		{
			// While the pause runs, no frames advance and _delta does not grow.
			_passingIntervalTime += Time.deltaTime;

			if (_passingIntervalTime > _intervalTime)
			{
				_passingIntervalTime = 0;
				_inInterval = false;
			}
			else
			{
				return;
			}
		}

		// Application.isPlaying keeps the animation still in edit mode, and a single-frame list
		// never advances.
		if (_active && _spriteNames.Count > 1 && Application.isPlaying)
		{
			if (_fps > 0.0f)
			{
				_delta += Time.deltaTime;

				float invFps = 1f / _fps;

				if (invFps < _delta)
				{
					// Subtracting one frame's time keeps the remainder: at 10 fps, a _delta of
					// 0.13 becomes 0.03 toward the next frame. At most one frame advances per
					// Update.
					_delta = (invFps > 0f) ? (_delta - invFps) : 0f;

					// ループ完了
					if (++_count >= _spriteNames.Count)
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
							// Cleared after the call, so a callback passed to Play fires once even
							// when the animation loops.
							_onComplete = null;
						}

						if (_loop && _intervalTime > 0)
						{
							_inInterval = true;
						}
					}

					// When a non-looping cycle ends, frame 0 is not set, so the last frame stays
					// on screen unless _hide disabled the sprite.
					if (_active)
					{
						_sprite.spriteName = _spriteNames[_count];
						_sprite.MakePixelPerfect();
					}
				}
			}
		}
	}
	#endregion
}
