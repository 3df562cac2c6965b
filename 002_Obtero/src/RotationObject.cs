/*
 * Spins the object around its local z axis by rotate degrees per second while isActive is set.
 * Setting depth copies the value to the UIWidgets found in its children.
 */
using UnityEngine;
using Beltelio.Util;

public class RotationObject : MonoBehaviour {
    public float rotate = 0.0f;
    [HideInInspector]
    public bool isActive = true;

    private int _depth = 0;
    public int depth {
        get { return this._depth; }
        set {
            this._depth = value;
            // 子含め設定
            if ( null == this._uiWidgets) {
                // The widget list is gathered on the first set and then reused, so widgets added
                // or activated later do not get the depth.
                this._uiWidgets = ObjectUtil.GetActiveComponentsInChildren<UIWidget>(this.gameObject);
            }

            foreach ( var w in this._uiWidgets) {
                w.depth = this._depth;
            }
        }
    }
    UIWidget[] _uiWidgets = null;


    private void Update()
    {
        if ( this.isActive ) {
            this.transform.Rotate(0, 0, this.rotate * Time.deltaTime);
        }
    }
}
