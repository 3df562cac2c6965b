/*
 * Stretches a tail sprite behind a moving ball. Init records where the shot started and shows a
 * zero-height tail, Update turns the tail toward that start point and sizes it by the distance
 * covered, and Format hides it again.
 */
using Beltelio.Scene;
using UnityEngine;

public class MeteorBall : BaseScript
{
	[SerializeField] private UISprite _tail;
	private Vector3 _startShootPosition = Vector3.zero;

	static readonly float _tailScale = 0.7f;

	public override void Init()
	{
		base.Init();
		_startShootPosition = transform.position;
		_tail.gameObject.SetActive(true);
		_tail.height = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		if (_tail.gameObject.activeSelf)
		{
			_tail.transform.localRotation = Vector3Ext.LookAt2D(_startShootPosition, _tail.transform.position, Vector2.up);
			var ls = _tail.transform.worldToLocalMatrix * _startShootPosition;
			var ld = _tail.transform.worldToLocalMatrix * transform.position;
			// Both points are taken into the tail's local space before measuring, and the result
			// is truncated to int; a local distance of 100 gives a height of 70.
			_tail.height = (int)(Vector3.Distance(ls, ld) * _tailScale);
		}
	}

	public override void Format()
	{
		_tail.gameObject.SetActive(false);
		base.Format();
	}
}
