/*
 * Squeezes a UILabel horizontally so it never appears wider than _maxWidth, by setting its x scale
 * to the ratio of the maximum to the actual width. It runs in edit mode too. LateUpdate rechecks
 * whenever the label width changes or a new maximum has been set.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[ExecuteInEditMode]
public class LabelWidthResizer : MonoBehaviour
{
    [SerializeField]
    int _maxWidth;
    [SerializeField]
    bool _needUpdate = true;

    public int maxWidth 
    { 
        set
        {
            if (_maxWidth != value)
            {
                // The setter only flags the change. The next LateUpdate applies it.
                _needUpdate = true;
            }
            _maxWidth = value;
        }
        get { return _maxWidth; } 
    }

    UILabel _label;
    int _width;
    bool _isInit;

    void Awake ()
	{
        Init();
	}

    private void Init()
    {
        if (_isInit)
            return;

        _label = GetComponent<UILabel>();
        _isInit = true;
    }

    void LateUpdate()
    {
        if (_needUpdate || _label.width != _width)
        {
            SetSize(_label.width);
        }
    }

    public void SetSize(int width)
    {
        Init();

        if (_maxWidth > 0 && width > _maxWidth)
        {
            // Example: maximum 200 and width 250 give an x scale of 0.8, with y and z left as they
            // are.
            float r = (float)_maxWidth / width;
            var currentScale = _label.transform.localScale;
            currentScale.x = r;
            _label.transform.localScale = currentScale;
        }
        else
        {
            // No limit, or a label within it, gets a full unit scale, which overwrites any other
            // scale on the label.
            _label.transform.localScale = Vector3.one;
        }

        _width = width;
        _needUpdate = false;
    }
}
