/*
 * Switches a UISprite to a color variant by sprite name, using a suffix from SpriteNameUtil. With
 * no format, the suffix is appended to the sprite name recorded on the first call. With a format,
 * the suffix fills the format. When the atlas lacks the resulting sprite, the Default color's
 * suffix is used instead.
 */
using UnityEngine;

/// <summary>
/// Interface class to change sprite material base coler names
/// </summary>
[RequireComponent( typeof( UISprite ) )]
public class UISpriteNameColorSuffixChanger : MonoBehaviour {

    UISprite _sprite;
    public UISprite sprite {
        get { return _sprite ?? ( _sprite = GetComponent<UISprite>() ); }
    }

    /// <summary>
    /// Captured on the first call only, so later calls append to the original name instead of
    /// stacking suffixes.
    /// </summary>
    string _defaultSpriteName;

    [SerializeField] string formatStr = string.Empty;

    public void SetColor( SpriteNameUtil.ColorType colorType ) {
        // デフォルトスプライト名
        if ( _defaultSpriteName == null )
            _defaultSpriteName = sprite.spriteName;

        var suffix = SpriteNameUtil.GetColorSuffix( colorType );

        // 空だったら単純結合
        if ( string.IsNullOrEmpty( formatStr ) ) {
            sprite.spriteName = _defaultSpriteName + suffix;
        }
        else {
            var newSpriteName = string.Format( formatStr, suffix );
            var targetSpr = sprite.atlas.GetSprite( newSpriteName );

            // 指定スプライトが見つからなかったら固定色にしておく
            if ( targetSpr == null ) {
                var defaultSuffix = SpriteNameUtil.GetColorSuffix( SpriteNameUtil.ColorType.Default );
                newSpriteName = string.Format( formatStr, defaultSuffix );
            }

            sprite.spriteName = newSpriteName;
        }
    }

    public void SetColor( SpriteNameUtil.ColorType colorType, string newFormat ) {
        formatStr = newFormat;
        SetColor( colorType );
    }
}
