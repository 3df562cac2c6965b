/*
 * Shows the user's coin before and after a multi-sell along with a character line, then runs the
 * caller's close callback. Init clears both numbers and the line; InitWithParam fills them from a
 * WindowParam and picks the line, which is typed out only once the popup has finished.
 */
using UnityEngine;
using System;
using Obtero.Common;
using Obtero.Models.Data;

public class ShopMultiSellResultWindow : WindowSceneRoot
{
    [SerializeField]
    private NumberImage _beforeCoin;

    [SerializeField]
    private NumberImage _afterCoin;

    [SerializeField]
    private CharacterPicture _character;

    [SerializeField]
    private TypingText _characterSerif;

    /// <summary>
    /// Runs at most once per param, because OnClose clears it after the call.
    /// </summary>
    private Action _onClose;
    private string _characterSerifMessage = string.Empty;

    public class WindowParam
    {
        public int beforeCoin { get; set; }
        public int afterCoin { get; set; }
        public Action onClose { get; set; }

        // キャラのセリフを変えたいときに使う
        public string overflowMessage { get; set; }
    }

    #region WindowSceneRoot

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the close button
        WireTaps("OnTapCloseButton");
    }

    public override void Init()
    {
        base.Init();

        _character.SetUp(105, CharacterPicture.Size.Large, 0, 0, false);       
        _characterSerif.text = string.Empty;
        _characterSerifMessage = string.Empty;

        _beforeCoin.SetNumber(0);
        _afterCoin.SetNumber(0);
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // With no param or a param of another type, both numbers stay 0 and the line stays empty.
        if (sceneParam == null)
        {
            return;
        }

        var windowParam = sceneParam as WindowParam;

        if (windowParam != null)
        {
            _beforeCoin.SetNumber(windowParam.beforeCoin);
            _afterCoin.SetNumber(windowParam.afterCoin);
            _onClose = windowParam.onClose;

            // A non-empty overflowMessage replaces the default localized line, while null or empty
            // keeps the default.
            _characterSerifMessage = string.IsNullOrEmpty(windowParam.overflowMessage)
                                            ? Localization.instance.Get("shop_multi_sell_result_serif")
                                            : windowParam.overflowMessage;
        }
    }

    public override void Format()
    {
        base.Format();
    }

    // ポップアップ完了フック
    protected override void OnPopupCompleted()
    {
        base.OnPopupCompleted();

        _character.Speak(0.5f);
        _characterSerif.ChangeText(_characterSerifMessage, 0.5f);
    }

    #endregion

    private void OnTapCloseButton()
    {
        Close();
    }

    protected override void OnClose()
    {
        if (_onClose != null)
        {
            _onClose();
            _onClose = null;
        }

        base.OnClose();
    }

    #region SceneMain

    /// <summary>
    /// Back always closes this window and reports the press as handled.
    /// </summary>
    public override bool TryClose()
    {
        OnTapCloseButton();
        return true;
    }

    #endregion
}
