/*
 * Plays the same "AvatarSweatAnimation" clip on two Animation components half a cycle apart. It
 * starts from a random point, so separate instances don't move in step. The depth property pushes
 * one drawing depth to every listed sprite.
 */
using System;
using UnityEngine;
using Beltelio.Scene;

public class SweatObject : BaseScript
{
	#region Member
	[SerializeField]
	private Animation[] _animations;

	[SerializeField]
	private UISprite[] _sprites;

	private float _animationLength;

	private float _start;

	private int _depth;
	#endregion

	#region プロパティ
	public int depth
	{
		get { return _depth; }
		set
		{
			_depth = value;
			foreach (UISprite sprite in _sprites)
			{
				sprite.depth = _depth;
			}
		}
	}
	#endregion

	#region Public
	public override void Awake()
	{
		// The prefab held the two drops' Animations.
		if (_animations.Length == 0) _animations = new Animation[] { NGUITools.AddChild<Animation>(gameObject), NGUITools.AddChild<Animation>(gameObject) };
		base.Awake();

		// The random start is chosen once per object in Awake, so each Init restarts from the same
		// point.
		_animationLength = _animations[0]["AvatarSweatAnimation"].length;
		_start = UnityEngine.Random.Range(0.0f, _animationLength);
	}

	public override void Init()
	{
		base.Init();

		_animations[0].Play("AvatarSweatAnimation");
		_animations[1].Play("AvatarSweatAnimation");

		_animations[0]["AvatarSweatAnimation"].time = _start;
		// With a length of 2 s and a start of 1.5, the second clip starts at (1.5 + 1) % 2 = 0.5.
		_animations[1]["AvatarSweatAnimation"].time = (_start + (_animationLength / 2)) % _animationLength;
	}
	#endregion
}
