/*
 * Keeps a UILabel within a target width by squeezing it horizontally. Setting text updates the
 * label and calls Apply. Apply measures the label at unit scale with free resizing and, when the
 * text is wider than the target, shrinks only the x scale by the ratio. It also runs in edit mode
 * and from the "Execute" context menu.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UILabel))]
public class ShirinkWidthLabel : MonoBehaviour {

    [SerializeField] private Vector2 _scale;

    private UILabel _label;
    public UILabel label {
        get {
            if (_label == null) {
                _label = gameObject.GetComponent<UILabel>();
            }
            return _label;
        }
    }

    private string _text = string.Empty;
    public string text {
        get { return _text; }
        set {
            if (label != null) {
                label.text = value;
            }
            // The text is stored even when no label is found, and Apply then returns early.
            _text = value;
            Apply();
        }
    }

    public float width {
        get { return _scale.x; }
        set { _scale.x = value; }
    }

    public float height {
        get { return _scale.y; }
        set { _scale.y = value; }
    }

    [ContextMenu("Execute")]
    void Apply() {
        if (label == null) {
            return;
        }
        float specifyWidth = _scale.x;
        // The scale is reset first so the width is measured at unit scale rather than under an
        // earlier squeeze.
        label.transform.localScale = Vector3.one;
        // ResizeFreely lets the label grow to its full text width, so the measured bounds are not
        // capped.
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        Bounds oribajiBounds = label.CalculateBounds();
        // For example, a target width of 200 and a measured width of 250 give an x scale of 0.8.
        // Text that already fits stays at scale 1.
        if (oribajiBounds.size.x > specifyWidth) {
            label.transform.localScale = new Vector3(specifyWidth / oribajiBounds.size.x, 1, 1);
        } else {
            label.transform.localScale = Vector3.one;
        }
    }
}
