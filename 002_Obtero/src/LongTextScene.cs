using UnityEngine;
using Beltelio;

/// <summary>
/// Shows a text asset loaded from an asset bundle, with sprites and colours picked to match the
/// calling scene's colour theme.
/// </summary>
public class LongTextScene : SceneRoot
{
    const string _titleShadowColorName = "dialog_title_shadow";
    const string _scrollBarSpriteName = "slidebar_img";
    const string _backgroundSpriteName = "window_bg_panel";
    const string _borderColorName = "dialog_border";
    
    [SerializeField]
    UISprite _backgroundSprite;

    [SerializeField]
    ColorSelector _borderColor;

    [SerializeField]
    LongTextView _textView;

    public class Param
    {
        public    CommonScene.BackgroundType commonBackgroundType;
        public    SpriteNameUtil.ColorType    colorType;
        public    string					      headerTitle;
        public    string					      bodyTitle;
        public string assetBundleName;
        public string assetName;

        /// <summary>
        /// Captures the caller's background type and dialog colour so that this screen looks like
        /// the screen it was opened from.
        /// </summary>
        public Param(SceneRoot scene, string headerTitle, string bodyTitle, string assetBundleName, string assetName)
        {
            commonBackgroundType = scene.commonBackgroundType;
            colorType            = scene.GetSystemMessageDialogColor();
            this.headerTitle            = headerTitle;
            this.bodyTitle         = bodyTitle;
            this.assetBundleName = assetBundleName;
            this.assetName       = assetName;
        }
    }

    public override BgmId bgmId { get { return BgmId.Same; } }

    Param _param;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file pointed the text view's scroll view at its scroll bar, whose foreground is a sprite.
        _textView.scrollView.verticalScrollBar = NGUITools.AddChild<UIScrollBar>(_textView.scrollView.gameObject);
        _textView.scrollView.verticalScrollBar.foregroundWidget = NGUITools.AddChild<UISprite>(_textView.scrollView.verticalScrollBar.gameObject);
    }

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return ( _param != null ) ? _param.colorType : base.GetSystemMessageDialogColor();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return ( _param != null ) ? _param.headerTitle : string.Empty;
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // sceneParam must be a Param. Any other type throws here, and null throws on the next
        // line.
        _param = (Param)sceneParam;
        this.commonBackgroundType = _param.commonBackgroundType;

        SetupColor(_param.colorType);
    }

    public override void InitAsync(System.Action onComplete)
    {
        BeginLoad<TextAsset>(_param.assetBundleName, _param.assetName)
            .ContinueWith(op =>
            {    //おこぼれ処理
                // The load can finish after the scene has been destroyed, and touching the view at
                // that point would fail.
                if (this.isDestroiedObject) { return; }

                if (op.Result != null)
                {
                    _textView.Setup(_param.bodyTitle, op.Result.text);
                } else
                {
                    // A failed load still completes initialisation, with empty body text, so the
                    // scene never stalls.
                    _textView.Setup(_param.bodyTitle, string.Empty);
                }
                base.InitAsync(onComplete);
            });
    }

    void SetupColor(SpriteNameUtil.ColorType colorType)
    {
        // カラーはthemeで設定
        var suffix = SpriteNameUtil.GetColorSuffix(colorType);

        _textView.titleLabel.effectColor = ColorSelector.GetColorByName(_titleShadowColorName + suffix);

        // Spriteは色分け
        _backgroundSprite.spriteName = _backgroundSpriteName + suffix;

        // ColorSelectorは色分け
        _borderColor.ColorName = _borderColorName + suffix;

        // スクロールバーは色分け
        var scrollBar = _textView.scrollView.verticalScrollBar;
        var bg = scrollBar.foregroundWidget.GetComponent<UISprite>();
        bg.spriteName = _scrollBarSpriteName + suffix;
    }
}
