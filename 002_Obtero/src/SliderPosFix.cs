/*
 * Every frame, shifts the slider's foreground widget left from its starting position as the value
 * falls below startFixFrom, reaching the full deltaX at value 0.
 */
using UnityEngine;

public class SliderPosFix : MonoBehaviour {

	[SerializeField]
	private UISlider _slider;

	[SerializeField]
	public float deltaX = 0;

	[SerializeField]
	public float startFixFrom;
	
	private Transform fgTrans;
	Vector3 originPosition;
	
	// Use this for initialization
	void Awake () {
		fgTrans = _slider.foregroundWidget.transform;
		originPosition = fgTrans.localPosition;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (_slider.value <= startFixFrom) {
			// With deltaX 10 and startFixFrom 0.2, a value of 0.1 gives an offset of 5.
			var offsetX = deltaX * (startFixFrom - _slider.value) / startFixFrom;
			fgTrans.localPosition = originPosition - new Vector3(offsetX, 0, 0);
		} else {
			fgTrans.localPosition = originPosition;
		}
	}
}
