/*
 * Runs the base stop handling, first highlighting the dice button while the first tutorial is
 * active.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

public class NormalSquare : RuntimeSquareBase {
	//----METHOD--------------------------------------
	public override void OnStop() {
	//@final_tutorial(チュートリアル中はDiceをきらきらさせておく)
		if (MyUserData.Instance.IsInFirstTutorial()) {
			_practiceController.SpotlightDiceButton();
		}

		base.OnStop ();
	}
}
