/*
 * Keeps one color and pushes it to every sprite renderer in the list; changing alpha edits only
 * the color's alpha channel.
 */
using UnityEngine;

public class ColorSpriteRender : ColorObject {
    [SerializeField]
    private SpriteRenderer[] _renders;
    public override float alpha {
        get { return _alpha; }
        set {
            _alpha = value;
            _color.a = value;
            // Going through the color setter is what sends the new alpha on to the renderers.
            color = _color;
        }
    }

    public override Color color {
        get { return _color; }
        set {
            _color = value;
            foreach (var render in _renders) {
                render.color = color;
            }
        }
    }
}
