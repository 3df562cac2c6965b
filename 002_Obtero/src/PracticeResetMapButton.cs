/*
 * Fades a tap target in and out by tweening its color object's alpha, with its collider enabled
 * only while shown. Start marks the button as already visible, so Show does nothing until Hide has
 * run, while a Show before Start always runs.
 */
using Holoville.HOTween;
using UnityEngine;

public class PracticeResetMapButton : MonoBehaviour
{
    [SerializeField]
    private ColorObject _colorObject;

    [SerializeField]
    private float _duration;
    private bool _isShowing;
    private bool _isInited;

    private void Awake()
    {
        // The prefab's color object carried the collider that takes the button's tap.
        if (_colorObject.GetComponent<Collider>() == null) _colorObject.gameObject.AddComponent<BoxCollider>();
    }

    private void Start()
    {
        _isInited = true;
        _isShowing = true;
    }

    public void Show(float delay = 0.0f)
    {
        if (_isShowing && _isInited)
        {
            return;
        }
        _isShowing = true;
        _colorObject.alpha = 0;
        _colorObject.GetComponent<Collider>().enabled = true;
        gameObject.SetActive(true);
        _colorObject.ChangeAlpha(1.0f, _duration);
    }

    public void Hide()
    {
        if (_isShowing)
        {
            _isShowing = false;
            // The collider goes off first, so no tap lands during the fade, and the object
            // deactivates only once alpha reaches zero.
            _colorObject.GetComponent<Collider>().enabled = false;
            _colorObject.ChangeAlpha(0.0f, _duration, () => { gameObject.SetActive(false); });
        }
    }
}
