/*
 * Builds a platform of the data's width and height from sprites. A 168-high top strip has a tiled
 * centre and left and right caps. Below it, a tiled fill with matching side pieces covers the rest
 * of the height down to the bottom edge. All pieces share sorting order -11, or -12 when the
 * platform is high.
 */
using UnityEngine;

using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;

public class CyclingPlatform :  CyclingObject {
	[SerializeField] UTiledSprite _centerSprite;
	[SerializeField] USprite _leftSprite;
	[SerializeField] USprite _rightSprite;
	[SerializeField] UTiledSprite _bottomLeftSprite;
	[SerializeField] UTiledSprite _bottomRightSprite;
	[SerializeField] UTiledSprite _bottomCenterSprite;

	CyclingPlatformData _data;


	public override void Awake() {
		base.Awake();
	}

	int width {
		get { return _data.width; }
	}

	int height {
		get { return _data.height; }
	}


	public void Setup (CyclingController controller, CyclingPlatformData data) {
		SetupData(controller, data);
		_data = data;

		SetImage();
	}

	void SetImage() {
		// The caps take 84 on each side, so the centre gets width minus 168. For width 400 and
		// height 300: centerWidth 232, centerY 66, and caps at ±158.
		float centerWidth = width - 168;
		float centerY = (height - 168) / 2.0f;
		float sideEdge = centerWidth * -0.5f - 42;
		float sideEnd = centerWidth * 0.5f + 42;
		// The centre is drawn 4 wider than the gap between the caps.
		_centerSprite.UpdateSize(centerWidth + 4, 168);
		_centerSprite.transform.localPosition = new Vector3(0, centerY, 1);
		_leftSprite.transform.localPosition = new Vector3(sideEdge, centerY, 0);
		_rightSprite.transform.localPosition = new Vector3(sideEnd, centerY, 0);

		// The fill height is height minus the top strip; with height 300 it is 132, centred at
		// (132-300)/2 = -84, so it spans from -150 up to the strip's lower edge at -18.
		float bottomY = height - 168;
		float bottomOffsetY = (bottomY - height) / 2.0f;
		_bottomCenterSprite.transform.localPosition = new Vector3(0, bottomOffsetY, 1);
		_bottomCenterSprite.UpdateSize(centerWidth + 4, bottomY);
		_bottomLeftSprite.transform.localPosition = new Vector3(sideEdge, bottomOffsetY, 0);
		// 168 / 2 is integer division, giving 84, the same width as the top caps.
		_bottomLeftSprite.UpdateSize(168 / 2, bottomY);
		_bottomRightSprite.transform.localPosition = new Vector3(sideEnd, bottomOffsetY, 0);
		_bottomRightSprite.UpdateSize(168 / 2, bottomY);

		int order = -11;
		if (_data.isHigh) {
			order = -12;
		}
		_rightSprite.sortingOrder = order;
		_centerSprite.sortingOrder = order;
		_leftSprite.sortingOrder = order;
		_bottomCenterSprite.sortingOrder = order;
		_bottomRightSprite.sortingOrder = order;
		_bottomLeftSprite.sortingOrder = order;
	}

	public override void Format () {
		base.Format ();
		_data = null;
	}
}
