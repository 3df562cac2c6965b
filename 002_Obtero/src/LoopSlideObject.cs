/*
 * While active, slides the object along local x from where it started, wrapping the offset at
 * loopLength.
 */
using Beltelio.Scene;
using UnityEngine;


public class LoopSlideObject : BaseScript
{
	public float move = 0;
	public float loopLength = 0;

	[SerializeField]
	private bool _autoPlay;

	private float _offset = 0f;
	private bool _isActive;
	private Vector3 _defaultPosition;
	private Transform _cachedTransform;

	public override void Awake()
	{
		base.Awake();
		_cachedTransform = transform;
		_defaultPosition = _cachedTransform.localPosition;
	}

	public override void Init()
	{
		base.Init();
		_isActive = _autoPlay;
	}

	public void Play()
	{
		_isActive = true;
	}

	public void Stop()
	{
		_isActive = false;
	}

	void Update()
	{
		if(_isActive)
		{
			_offset += Time.deltaTime * move;
			// C# % keeps the dividend's sign: 12.5 % 10 gives 2.5, and a negative move keeps the
			// offset between -loopLength and 0.
			_offset = _offset % loopLength;
			_cachedTransform.localPosition = _defaultPosition + new Vector3(_offset, 0f, 0f);
		}
	}
}
