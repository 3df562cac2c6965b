/*
 * Applies one colour to a set of UIWidgets and NumberImages every frame, in edit mode too, so
 * changing the public color field recolours them all.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedColors : MonoBehaviour
{
    [SerializeField]
    private NumberImage[] _numberImages;

    [SerializeField]
    private UIWidget[] _widgets;

    public Color color = Color.white;

    private void Awake()
    {
        // Children are collected only when the field is null; an assigned or empty array is used
        // as is, and SetColor skips null entries.
        if (_widgets == null)
        {
            _widgets = GetComponentsInChildren<UIWidget>(true);
        }
    }

    private void Update()
    {
        SetColor(color);
    }

    public void SetColor(Color color)
    {
        if (_widgets != null)
        {
            for (var i = 0; i < _widgets.Length; i++)
            {
                if (_widgets[i] != null)
                {
                    _widgets[i].color = color;
                }
            }
        }

        if (_numberImages != null)
        {
            for (var i = 0; i < _numberImages.Length; i++)
            {
                if (_numberImages[i] != null)
                {
                    _numberImages[i].color = color;
                }
            }
        }
    }
}
