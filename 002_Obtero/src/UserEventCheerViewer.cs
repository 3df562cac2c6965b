/*
 * Shows the user's event cheer ratio until the cheer expires, and hides the viewer otherwise.
 */
using UnityEngine;
using Obtero.Models.Data;

public class UserEventCheerViewer : RemainingTimeViewer
{
	/// <summary>
	/// 応援の割合表示の数字.
	/// </summary>
	[SerializeField]
	private NumberImage _cheerNumber;
	
	public void Setup(UserEventCheerLargeData cheerData)
	{
		System.DateTime? end = null;
		if (cheerData != null) {
			end = cheerData.expiredAt;
		}

		base.Setup(end);

		// When expired, the viewer slides out if it has a slide control and is then deactivated.
		var active = !isExpired;
		if (active) {
			_cheerNumber.SetNumberFormat(cheerData.ratio.ToString());
		} else if (_slideInOut != null) {
			_slideInOut.SlideOut(true, null);
		}

		if (this.gameObject != null) {
			this.gameObject.SetActive(active);
		}
	}
}
