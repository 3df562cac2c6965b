/*
 * Shared base for the game-item list settings windows. InitWithParam copies what the Param carries
 * and clones the setting, so edits made in the window stay local until it closes. InitAsync
 * applies the color to the color-changeable sprites, the captions and the caption backgrounds. The
 * change action sets a flag and closes, and the close action clears it and closes; OnClose then
 * either passes the edited setting to the change callback or calls the close callback, never both.
 * TryClose goes through the close action, so closing that way discards edits.
 */
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Util;

/// <summary>
/// ゲームアイテム関連一覧系画面のソート設定共通クラス
/// </summary>
public class GameItemListSettingWindowBase : WindowSceneRoot
{
    [SerializeField] private UILabel[] _captionLabels;
    [SerializeField] private UISprite[] _captionBackgrounds;
    [SerializeField] private UISpriteNameColorSuffixChanger[] _colorChangeSprites;
    [SerializeField] private UISpriteNameColorSuffixChanger _windowBackground;
    
    protected List<UserGameItemLargeData> _gameItemlist;
    protected GameItemListSettingInfo _currentSetting;
    protected Param.OnChangeSettingDelegate _onChangeSetting;
    protected AbilityType[] _abilityTypes;
    protected SpriteNameUtil.ColorType _colorType;
    protected Param.OnCloseDelegate _onClose;

    /// <summary>
    /// Set only by the change action and cleared by Init and the close action; OnClose reads it to
    /// choose which callback runs.
    /// </summary>
    private bool _isChangeSetting;
    private bool _isChangeColorOnlyWindowBg;
    private SpriteNameUtil.ColorType _windowColorType;

    public override void Awake()
    {
        base.Awake();
        // the prefab wired its decide and close buttons
        WireTaps("OnTapChange", "OnTapClose");
    }

    public override void Init()
    {
        base.Init();
        _isChangeSetting = false;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        Param param = (Param)sceneParam;
        _gameItemlist = param.gameItemlist;
        _currentSetting = param.sortInfo.Clone();
        _abilityTypes = _currentSetting.fieldingPositionType.GetAbilityTypeList();
        _onChangeSetting = param.onChangeSetting;
        _colorType = param.colorType;
        _onClose = param.onClose;
        _isChangeColorOnlyWindowBg = param.isChangeColorOnlyWindowBg;
        // In this mode only the window background takes the given color; everything else uses the
        // default color.
        if (_isChangeColorOnlyWindowBg)
        {
            _windowColorType = param.colorType;
            _colorType = SpriteNameUtil.ColorType.Default;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        SetColor(_colorType);
        if (_windowBackground != null && _isChangeColorOnlyWindowBg)
        {
            _windowBackground.SetColor(_windowColorType);
        }

        base.InitAsync(onComplete);
    }

    /// <summary>
    /// Blue has its own caption color; pink, default and any other value share one.
    /// </summary>
    UnityEngine.Color GetCaptionColor(SpriteNameUtil.ColorType colorType)
    {
        switch (colorType)
        {
            case SpriteNameUtil.ColorType.Blue:
                return Beltelio.Util.ColorUtil.HexToColor("003377");
            case SpriteNameUtil.ColorType.Pink:
            case SpriteNameUtil.ColorType.Default:
            default:
                return Beltelio.Util.ColorUtil.HexToColor("994400");
        }
    }

    UnityEngine.Color GetCaptionBackgroundColor(SpriteNameUtil.ColorType colorType)
    {
        switch (colorType)
        {
            case SpriteNameUtil.ColorType.Blue:
                return Beltelio.Util.ColorUtil.HexToColor("80daff");
            case SpriteNameUtil.ColorType.Pink:
            case SpriteNameUtil.ColorType.Default:
            default:
                return Beltelio.Util.ColorUtil.HexToColor("f7c99c");
        }
    }

    /// <summary>
    /// Null entries in the arrays are skipped, so unassigned slots do not stop the rest from being
    /// colored.
    /// </summary>
    protected virtual void SetColor(SpriteNameUtil.ColorType colorType)
    {
        foreach (var changeSprite in _colorChangeSprites)
        {
            if (changeSprite != null)
            {
                changeSprite.SetColor(colorType);
            }
        }

        foreach (var captionLabel in _captionLabels)
        {
            if (captionLabel != null)
            {
                captionLabel.color = GetCaptionColor(colorType);
            }
        }

        foreach (var captionBackground in _captionBackgrounds)
        {
            if (captionBackground != null)
            {
                captionBackground.color = GetCaptionBackgroundColor(colorType);
            }
        }
    }

    protected override void OnClose()
    {
        base.OnClose();

        // With the flag set but no change callback, nothing is called; the close callback runs
        // only when the flag is clear.
        if (_onChangeSetting != null && _isChangeSetting)
        {
            _onChangeSetting(_currentSetting);
        }
        else if (_onClose != null && _isChangeSetting == false)
        {
            _onClose();
        }
    }

    /// <summary>
    /// Always reports the close as handled, and clears the flag so edits are discarded.
    /// </summary>
    public override bool TryClose()
    {
        OnTapClose();
        return true;
    }

    private void OnTapChange()
    {
        _isChangeSetting = true;
        Close();
    }

    protected void OnTapClose()
    {
        _isChangeSetting = false;
        Close();
    }

    /// <summary>
    /// Input for the windows; only the list, the setting and the change callback have no defaults,
    /// and the window clones the setting when it reads it.
    /// </summary>
    public class Param
    {
        public delegate void OnChangeSettingDelegate(GameItemListSettingInfo info);
        public delegate void OnCloseDelegate();

        public Param(List<UserGameItemLargeData> gameItemlist,
                     GameItemListSettingInfo sortInfo,
                     OnChangeSettingDelegate onChangeSetting,
                     SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default,
                     OnCloseDelegate onClose = null,
                     bool isChangeColorOnlyWindowBg = false)
        {
            this.gameItemlist = gameItemlist;
            this.sortInfo = sortInfo;
            this.onChangeSetting = onChangeSetting;
            this.colorType = colorType;
            this.onClose = onClose;
            this.isChangeColorOnlyWindowBg = isChangeColorOnlyWindowBg;
        }

        public List<UserGameItemLargeData> gameItemlist { get; private set;}
        public GameItemListSettingInfo sortInfo { get; private set; }
        public OnChangeSettingDelegate onChangeSetting { get; private set; }
        public SpriteNameUtil.ColorType colorType { get; private set; }
        public OnCloseDelegate onClose { get; private set; }
        public bool isChangeColorOnlyWindowBg { get; private set; }
    }
}
