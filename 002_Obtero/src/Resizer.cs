/*
 * Scales a size to fit inside a maximum while keeping its aspect ratio. The factor is the smallest
 * ratio of max to input over the compared axes, and it is applied only when the input is too big
 * or isStretch is set. For example, input 200x100 with max 100x100 gives ratios 0.5 and 1, so the
 * result is 100x50. An input of 50x50 stays 50x50 unless isStretch is set.
 */
using UnityEngine;

/// <summary>
/// Resizer
/// 独自の仕様にリサイズするスクリプトです。
/// </summary>
public class Resizer {

	/// <summary> アスペクト比を固定したリサイズ。 </summary>
	public static Vector3 ResizeAspect(Vector2 input, Vector2 max, bool isStretch = false) {
		Vector2 ratio = new Vector2();
		ratio.x = max.x / input.x;
		ratio.y = max.y / input.y;
		
		float minRat = Mathf.Min(ratio.x, ratio.y);

		if( minRat < 1 || isStretch ) {
			input *= minRat;
		}
		
		// The Vector2 result widens to a Vector3 with z equal to 0.
		return input;
	}
	/// <summary> アスペクト比を固定したリサイズ。 </summary>
	public static Vector3 ResizeAspect(Vector3 input, Vector2 max, bool isStretch = false ) {
		// A zero width or height in max yields Vector3.zero.
		if( max.x == 0 || max.y == 0 ) {
			return Vector3.zero;
		}

		Vector3 ratio = new Vector3();
		ratio.x = max.x / input.x;
		ratio.y = max.y / input.y;

		float minRat = Mathf.Min(ratio.x, ratio.y);

		if( minRat < 1 || isStretch ) {
			float d = input.z;
			input *= minRat;
			// z is left out of the scaling and is returned as it came in.
			input.z = d;
		}
		
		return input;
	}

	/// <summary> アスペクト比を固定したリサイズ。 </summary>
	public static Vector3 ResizeAspect(Vector3 input, Vector3 max, bool isStretch = false) {
		if( max.x == 0 || max.y == 0 || max.z == 0) {
			return Vector3.zero;
		}
		
		Vector3 ratio = new Vector3();
		ratio.x = max.x / input.x;
		ratio.y = max.y / input.y;
		ratio.z = max.z / input.z;
		
		float minRat = Mathf.Min(new float[] { ratio.x, ratio.y, ratio.z });

		if( minRat < 1 || isStretch ) {
			input *= minRat;
			// Here z also takes part in choosing the factor, but after scaling it is set to 1.
			input.z = 1f;
		}
		
		return input;
	}

}
