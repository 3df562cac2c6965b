/*
 * A grid item for a set phrase. Tapping it sends the phrase or, in edit mode, opens a
 * length-limited input window to rewrite it. The extension methods give the header button's sprite
 * name and localized label for each mode. Setting mode re-lays the label at once. A changed text
 * is saved through GameService.UpdatePhrase, and only when that succeeds are the param and label
 * updated before the window closes and a success dialog appears.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Util;
using Obtero.Service;
using UnityEngine;

public static class TimelineGridItemSetPhrasesModeExt
{
    public static string GetHeaderButtonLabelSpriteName(this TimelineGridItemSetPhrases.Mode self)
    {
        // Any mode other than Send gets the second sprite name.
        return self == TimelineGridItemSetPhrases.Mode.Send ? "dt_btn_txt_edit" : "dt_btn_txt_finish";
    }

    public static string GetHeaderLabel(this TimelineGridItemSetPhrases.Mode self)
    {
        return Localization.instance.Get(self == TimelineGridItemSetPhrases.Mode.Send ? "timeline_set_phrases_select" : "timeline_set_phrases_edit");
    }
}

/// <summary>
/// 定型文
/// </summary>
public class TimelineGridItemSetPhrases : TimelineGridItemBase
{
    public enum Mode
    {
        Send,
        Edit,
    }

    public class GridItemSetPhrasesParam : GridItemParam
    {
        public GridItemSetPhrasesParam(long id, string text, GridItemClickCallback callback)
            : base(callback)
        {
            this.isEdited = false;
            this.id = id;
            this.text = text;
        }

        /// <summary>
        /// Set true only once the server has accepted a new text.
        /// </summary>
        public bool isEdited { get; set; }
        public long id { get; set; }
        public string text { get; set; }
    }

    [SerializeField]
    private UILabel _label;
    
    [SerializeField]
    private UISprite _edit;

    private Mode _mode = Mode.Send;
    /// <summary>
    /// The setter calls UpdateMode, which reads the param's text, so mode should only be set after
    /// Setup has given a param.
    /// </summary>
    public Mode mode
    {
        set
        {
            this._mode = value;
            this.UpdateMode();
        }

        get { return this._mode; }
    }

    private GridItemSetPhrasesParam _setPhrasesParam;
    public GridItemSetPhrasesParam setPhrasesParam
    {
        get { return _setPhrasesParam; }
    }

    public override void Setup(GridItemParam param)
    {
        base.Setup(param);

        _setPhrasesParam = (GridItemSetPhrasesParam)param;
        _label.text = _setPhrasesParam.text;

        _edit.gameObject.SetActive(false);

        this.UpdateMode();
    }

    private void UpdateMode()
    {
        _edit.gameObject.SetActive(mode == Mode.Edit);

        // Send shows the full text at width 225. Edit narrows the label to 168 while the edit
        // sprite shows, and sets the text through the ellipsis helper with 52.
        if (mode == Mode.Send)
        {
            _label.width = 225;
            _label.text = _setPhrasesParam.text;
        }
        else
        {
            _label.width = 168;
            Beltelio.Util.StringUtil.SetLabelUseEllipsis(_setPhrasesParam.text, _label, 52);
        }
    }

    /// <summary>
    /// In Edit mode a tap opens the rename window instead of calling the click callback.
    /// </summary>
    public override void OnClickSelf()
    {
        if (this.mode == Mode.Edit)
        {
            this.OpenInputWindow(this._setPhrasesParam.id, this._setPhrasesParam.text);
        }
        else
        {
            base.OnClickSelf();
        }
    }

    private void OpenInputWindow(long id, string syllable)
    {
        // 16 is both the length limit passed to the window below and the number filled into the
        // notice.
        string caption = string.Format(Localization.instance.Get("syllable_edit_set_phrases_notice"), 16);

        // The first button uses the close sprite and the cancel sound. The second uses the change
        // sprite and the OK sound.
        Button.ButtonParams yes = new Button.ButtonParams(
            Button.CommonButtonSpriteName.Close,
            null,
            SeId.Cancel
            );

        Button.ButtonParams no = new Button.ButtonParams(
            Button.CommonButtonSpriteName.Change,
            null,
            SeId.OK
            );

        // Shared by the two callbacks. The submit path sets it before closing the window, and the
        // close callback reads it to decide on the success dialog. An unchanged text also sets it.
        bool isSuccess = false;

        UserInputLimitWindow.Open(Localization.instance.Get("syllable_edit_set_phrases_title"), syllable, 16, caption, yes, no, (string text) =>
        {
            // Only a changed text goes to the server. On a server error the handler goes to
            // SystemMessageManager, and this code neither closes the window nor sets isSuccess.
            if (text != syllable)
            {
                GameService service = GameServiceGenerated.New();
                service.UpdatePhrase(id, text, () =>
                {
                    this._setPhrasesParam.isEdited = true;
                    this._setPhrasesParam.text = text;
                    this.UpdateMode();
                    isSuccess = true;
                    UserInputLimitWindow.CloseWindow();
                }, Singleton<SystemMessageManager>.Instance.HandleError);
            }
            else
            {
                isSuccess = true;
                UserInputLimitWindow.CloseWindow();
            }
        }, () =>
        {
            if (isSuccess)
            {
                DialogWindow.Open(
                    Localization.instance.Get("syllable_edit_set_phrases_title"),
                    Localization.instance.Get("syllable_edit_set_phrases_success")
                    );
            }
        });
    }
}
