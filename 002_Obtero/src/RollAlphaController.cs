/*
 * Turns the roll's hard show and hide into 0.2-second alpha fades on objects that carry a
 * ColorGroupWidget. Objects without one are shown or hidden at once.
 */
using UnityEngine;

public class RollAlphaController : RollBlinkController {
	GameObject _hideObject;

    protected override void ShowObject( GameObject obj ) {
        obj.SetActive( true );

        ColorGroupWidget cgw = obj.GetComponent<ColorGroupWidget>();
        if( cgw != null ) {
            // Alpha starts at 0 so that the object fades in from fully transparent.
            cgw.alpha = 0;
            cgw.ChangeAlpha( 1, 0.2f );
        }
    }

	protected override void HideObject( GameObject obj ) {
		// Only the most recently hidden object is kept, and OnHideComplete deactivates it once the
		// fade reaches 0.
		_hideObject = obj;
		
		ColorGroupWidget cgw = obj.GetComponent<ColorGroupWidget>();
		if( cgw != null ) {
			cgw.ChangeAlpha( 0, 0.2f, OnHideComplete );
		}
		else {
			obj.SetActive( false );
		}
	}
	
	void OnHideComplete() {
		if( _hideObject != null ) {
			_hideObject.SetActive( false );
		}
	}
}
