/*
 * Runs the WidgetResizer fit on a UISprite, and resizes again whenever the sprite name or the
 * sprite itself is changed.
 */
using UnityEngine;

/// <summary>
/// 特定のスプライトにリサイズするクラスです。
/// </summary>
[ExecuteInEditMode]
// Its object carried the sprite it resizes.
[RequireComponent( typeof( UISprite ) )]
public class SpriteResizer : WidgetResizer {

	public string spriteName {
		get {
			if( widget != null ) {
				// Reads through the cast widget, so it depends on the widget being a UISprite.
				return UISprite.spriteName;
			}
			
			return string.Empty;
		}
		set {
			if( widget != null ) {
				UISprite.spriteName = value;
				Resize();
			}
		}
	}

	public UISprite UISprite {
		get {
			return (UISprite)widget;
		}
		set {
			// Replaces the widget that later resizes use and fits the new one at once.
			widget = value;
			Resize();
		}
	}
}
