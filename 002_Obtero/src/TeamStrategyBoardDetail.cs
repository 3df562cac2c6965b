/*
 * Shows one strategy board's title, body and update time in a sliding panel, and lets the
 * facilitator edit them. The scene calls Setup with a list row's Param, and this panel reads that
 * Param's board and replaces it after each successful update, so the list row sees the new board
 * too. Body edits run through the input: EditContent stores a change callback and a completion
 * callback, the input's change event forwards to the first, and a submit or a cancel fires the
 * second once. Title edits use a separate limited-input window and the same update request, with
 * the body argument left null.
 */
using System;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Service;

public class TeamStrategyBoardDetail : BaseScript
{
    [SerializeField]
    private SlideObject _slideObject;

    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private GameObject _editButton;

    [SerializeField]
    private UIInputCustom _input;

    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _updateTime;

    [SerializeField]
    private UILabel _body;

    /// <summary>
    /// Set only while a body edit is in progress; the change listener added in Init forwards to it,
    /// so clearing it stops change notifications.
    /// </summary>
    private Action _onInputChanged;
    /// <summary>
    /// Fired once when a body edit ends, by a successful submit or a cancel, then cleared so a
    /// later event cannot fire it again.
    /// </summary>
    private Action _onInputComplted;

    public SlideObject slideObject { get { return _slideObject; } }
    public GameObject editButton { get { return _editButton; } }
    public UIInputCustom input { get { return _input; } }
    public int index { get; set; }
    /// <summary>
    /// Reads through the row Param, so it is valid only after Setup and before Format clears the
    /// Param.
    /// </summary>
    public TeamStrategyBoardLargeData strategyBoard { get { return _param.strategyBoard; } }

    /// <summary>
    /// The same object as the scene's list entry. Param is a class, since its strategyBoard is
    /// assigned through this property, so replacing the board here also updates the list's entry.
    /// </summary>
    private TeamStrategyListItem.Param _param { get; set; }

    public override void Awake()
    {
        base.Awake();
        // The scene file wired the input's submit.
        _input.onSubmit.Add(new EventDelegate(SubmitContent));
    }

    public override void Init()
    {
        base.Init();

        _input.onCancel.Add(new EventDelegate(OnEditContentCancel));

        // The lambda reads the field when the event fires, so EditContent can swap callbacks
        // without touching the input's listeners.
        _input.onChange.Add(new EventDelegate(() =>
        {
            if (_onInputChanged != null)
                _onInputChanged();
        }));
    }

    public void Setup(int index, TeamStrategyListItem.Param param, long? facilitatorUserId)
    {
        this.index = index;
        _param = param;

        _input.multiline = true;

        _scrollView.ResetPosition();

        UpdateStrategyBoard();

        // The edit button shows only when a facilitator exists and matches the current user; a
        // null facilitator id hides it.
        _editButton.SetActive(facilitatorUserId != null && facilitatorUserId == MyUserData.Instance.id);
    }

    private void UpdateStrategyBoard()
    {
        _title.text = strategyBoard.title;
        _body.text = strategyBoard.body;
        _updateTime.text = strategyBoard.updatedAt.ToString("yyyy/M/d HH:mm");
        // Runs after the labels change so the scroll view reflects the new body.
        _scrollView.UpdateScrollbars(true);
    }

    public void Reset()
    {
        // Returns the panel to its slide start position and hides it. The scene checks activeSelf
        // to decide whether a panel must slide out, so a reset panel counts as absent.
        transform.localPosition = _slideObject.GetStartPosition();
        gameObject.SetActive(false);
    }

    public void EditContent(string inputText, Action onInputChanged, Action onInputCompleted)
    {
        // Cleared before the text is loaded so that a change event raised while the value is set
        // reaches no callback; the new callbacks are stored only afterwards.
        _onInputChanged = null;

        _input.Deselect();
        _body.text = inputText;
        _input.value = inputText;
        _input.Select();

        _onInputChanged = onInputChanged;
        _onInputComplted = onInputCompleted;
    }

    public void SubmitContent()
    {
        _input.Deselect();

        var service = TeamStrategyServiceGenerated.New();
        // Sends only the body, with a null title. An NG-word hint keeps the edit open, while a
        // success ends the edit and refreshes the labels.
        service.StrategyBoardUpdate(strategyBoard.id, null, _input.value, (teamStrategyBoard, ngwordHint) =>
        {
            // The server reported an NG word: the dialog shows the hint and reselects the input on
            // OK. Both callbacks stay in place, so editing continues.
            if (!string.IsNullOrEmpty(ngwordHint))
            {
                var title = Localization.instance.Get("error_title");
                var message = string.Format(Localization.instance.Get("team_strategy_content_with_ngword"), ngwordHint);
                Singleton<SystemMessageManager>.Instance.OpenDialog(title, message, SystemMessageManager.DialogButtonType.Ok, () =>
                {
                    _input.Select();
                }, SeId.Button);
                return;
            }

            // The change callback is cleared before the completion callback runs, so the submitted
            // text is not reported as a further change.
            _onInputChanged = null;

            if (_onInputComplted != null)
            {
                _onInputComplted();
                _onInputComplted = null;
            }

            _param.strategyBoard = teamStrategyBoard;

            UpdateStrategyBoard();
        }, metadata =>
        {
            // On a request error the input is reselected after the error is handled, which keeps
            // the edit open with its callbacks.
            Singleton<SystemMessageManager>.Instance.HandleError(metadata, () =>
            {
                _input.Select();
            });
        });
    }

    /// <summary>
    /// Ends the edit like a successful submit but sends no request: change reports stop and the
    /// completion callback fires once.
    /// </summary>
    private void OnEditContentCancel()
    {
        _onInputChanged = null;

        if (_onInputComplted != null)
        {
            _onInputComplted();
            _onInputComplted = null;
        }
        _input.Deselect();
    }

    public void EditTitle(UIAtlas atlas)
    {
        // The value 15 goes both into the notice text and into the window's limit.
        var limitText = string.Format(Localization.instance.Get("syllable_edit_strategy_title_notice"), 15);

        var cancelButtonParams = new Button.ButtonParams("btn_sub_brown_txt_cancel", null, SeId.Cancel, false, atlas, null);
        var okButtonParams = new Button.ButtonParams("btn_sub_brown_txt_setting", null, SeId.OK, false, atlas, null);
        // Set only when the title was accepted or left unchanged. The window's close callback
        // reads it to decide whether to show the success dialog, so cancelling shows nothing.
        var isSuccess = false;
        UserInputLimitWindow.Open(Localization.instance.Get("syllable_edit_strategy_title_title"), strategyBoard.title, 15, limitText, cancelButtonParams, okButtonParams, (text) =>
        {
            // An unchanged title skips the request and closes the window as a success.
            if (text != strategyBoard.title)
            {
                var service = TeamStrategyServiceGenerated.New();
                service.StrategyBoardUpdate(strategyBoard.id, text, null, (teamStrategyBoard, ngwordHint) =>
                {
                    // An NG-word hint shows an error and returns before closing, so the title
                    // window stays open for another try.
                    if (!string.IsNullOrEmpty(ngwordHint))
                    {
                        Singleton<SystemMessageManager>.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.WithNgword));
                        return;
                    }

                    _param.strategyBoard = teamStrategyBoard;

                    UpdateStrategyBoard();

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
                DialogWindow.Open(Localization.instance.Get("syllable_edit_strategy_title_title"), Localization.instance.Get("syllable_edit_strategy_title_success"), null, null,
                        null, false, null);
            }
        }, SpriteNameUtil.ColorType.Default);
    }

    public override void Format()
    {
        base.Format();

        // Drops the row Param and the change callback when the panel is recycled.
        _param = null;
        _onInputChanged = null;
    }
}
