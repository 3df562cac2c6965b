/*
 * Types text into an NGUI label by tweening its text property with HOTween's string plugin. It
 * plays a sound whenever the shown text changes and calls back when typing ends.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Beltelio.Util;

public class TypingText : MonoBehaviour
{

    public delegate void ChangeTextDelegate();

    [SerializeField] private UILabel label;

    private ChangeTextDelegate _callback;

    public string text { get { return label.text; } set { label.text = value; } }

    void Awake()
    {
        // as the prefab held it: the label it types into (deeper than the placeholders reach)
        if (label == null) label = NGUITools.AddChild<UILabel>(gameObject);
    }

    /// <summary>
    /// True while any HOTween tween targets this object, such as a ChangeText in progress.
    /// </summary>
    public bool isPlaying { get { return HOTween.IsTweening(this); } }

    public void ChangeText(string text, float duration, ChangeTextDelegate callback = null)
    {
        _callback = callback;
        string buff = string.Empty;
        // HOTween sets the property named "text" on each update, so it must match the property
        // above.
        HOTween.To(this, duration, new TweenParms()
            .Prop("text", new PlugString(text))
            .Ease(EaseType.Linear)
            .OnComplete(ChangeTextComplete)
            .OnUpdate( () => {
                // buff holds the last text seen, so the sound plays only on updates that change
                // the text, not on every update.
                if ( buff != this.text ) {
                    SoundManager.Instance.PlaySE( SeId.Speak, 0 );
                }
                buff = this.text;
            } )
        );
    }

    private void ChangeTextComplete()
    {
        if (_callback != null)
        {
            // Cleared after firing so the callback runs once per ChangeText.
            _callback();
            _callback = null;
        }
    }

    public void Complete()
    {
        HOTween.Complete(this);
    }

    public void Kill()
    {
        HOTween.Kill(this);
    }

    public Rect GetRect()
    {
        // Built from the label's local position and size, so the rect is in its parent's space.
        return new Rect(label.transform.localPosition.x, label.transform.localPosition.y, label.width, label.height);
    }
}
