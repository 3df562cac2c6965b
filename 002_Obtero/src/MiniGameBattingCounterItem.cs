/*
 * Shows or hides the counter's ball and shadow sprites together with the item, setting them from
 * base.isActive after the base setter has run rather than from value.
 */
using UnityEngine;

public class MiniGameBattingCounterItem : MiniGameCounterItem {

	#region define
	[SerializeField]
	private UISprite _ball;
	[SerializeField]
	private UISprite _shadow;
	#endregion


	#region base

	public override bool isActive {
        get {
            return base.isActive;
        }
        set
        {
            base.isActive = value;
			this._ball.gameObject.SetActive (base.isActive);
			this._shadow.gameObject.SetActive (base.isActive);
        }
    }

	#endregion
}
