/*
 * Fills a title label and a long-text widget, either directly or from a text asset loaded through
 * the scene context, resetting the scroll view first.
 */
using Beltelio.Scene;
using Obtero.Assets;
using UnityEngine;

public class LongTextView : BaseScript
{
    [SerializeField]
    private UILabel _titleLabel;
    [SerializeField]
    private UILongText _longText;
    [SerializeField]
    private UIScrollView _scrollView;

    public UILabel titleLabel { get { return _titleLabel; } }
    public UIScrollView scrollView { get { return _scrollView; } }

    public void Setup(string title, string message)
    {
        _scrollView.ResetPosition();

        _titleLabel.text = title;
        _longText.SetText(message);
    }

    public void LoadAssetSetup(string title, string assetBundleName, string assetName)
    {
        Setup(title, string.Empty);
        // The body is emptied first; loaded text is applied only if this object and the widget
        // still exist when loading finishes.
        this.GetContext().BeginLoad<TextAsset>(assetBundleName, assetName).ContinueWith(op =>
        {
            if (!isDestroiedObject && op.Result != null && _longText != null)
            {
                _longText.SetText(op.Result.text);
            }
        });
    }
}
