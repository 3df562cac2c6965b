/*
 * A shield whose black sprite can be given a one-off scale and x/y position. ChangeSize stores the
 * values, and the next Display applies them; every later Display puts the sprite back to the scale
 * and position recorded when it was first initialised.
 */
using System;
using UnityEngine;

public class ShieldBlack : Shield {

	[SerializeField]
	private UISprite imgBlack;
	private Vector3 ogiSize;
	private Vector3 ogiPosition;
	private Vector3 tmpSize;
	private Vector3 tmpPosition;

	private bool isChangeSize;
	private bool isInited;

	public override void Awake()
	{
		base.Awake();
		if (!isInited) {
			InitSize();
		}
	}

	private void InitSize()
	{
		ogiSize = imgBlack.transform.localScale;
		// The recorded height is enlarged by 10% when the camera reports a safe area, e.g. a y
		// scale of 2 becomes 2.2.
		ogiSize.y *= CameraManager.hasSafeArea? 1.1f: 1.0f;
		ogiPosition = imgBlack.transform.localPosition;
		isInited = true;
	}

	public override void Display(Action onComplete, float z)
	{
		if (!isInited) {
			InitSize();
		}
		ChangeSizeShield();
		// Clearing the flag makes a ChangeSize apply to one Display only.
		isChangeSize = false;
		base.Display(onComplete, z);
	}

	public void ChangeSize(Vector2 size, Vector2 position)
	{
		tmpSize = size;
		tmpPosition = position;
		isChangeSize = true;
	}

	private void ChangeSizeShield()
	{
		// 呼ばれるたびに元に戻す
		if (!isChangeSize) {
			tmpSize = ogiSize;
			tmpPosition = ogiPosition;
		}

		// The z scale is forced to 1, and the sprite's z position is left as it was.
		var size = new Vector3(tmpSize.x, tmpSize.y, 1.0f);
		imgBlack.transform.localScale = size;
		var position = imgBlack.transform.localPosition;
		position.x = tmpPosition.x;
		position.y = tmpPosition.y;
		imgBlack.transform.localPosition = position;
	}
}
