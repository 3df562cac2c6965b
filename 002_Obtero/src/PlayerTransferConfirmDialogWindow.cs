/*
 * Shows terms text from a TextAsset. On agreement it closes and then opens
 * PlayerTransferDialogWindow with the same WindowParam. InitAsync holds back completion until the
 * detail table has been laid out.
 */
using System;
using UnityEngine;

public class PlayerTransferConfirmDialogWindow : WindowSceneRoot
{
    private PlayerTransferDialogWindow.WindowParam _param;
    private System.Action _onCloseAction;

    [SerializeField]
    private UILabel _detailLabel;
    [SerializeField]
    private UITable _detailTable;
    [SerializeField]
    private TextAsset _textAsset;

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _param = sceneParam as PlayerTransferDialogWindow.WindowParam;
        _detailTable.repositionNow = true;
    }

    public override void InitAsync(Action onComplete)
    {
        if (_textAsset != null)
        {
            _detailLabel.text = _textAsset.text;
        }

        // The handler removes itself first, so a later reposition cannot complete init a second
        // time.
        _detailTable.onReposition = () =>
        {
            _detailTable.onReposition = null;
            base.InitAsync(onComplete);
        };
    }

    public void OnAgreeClick()
    {
        // Opening the next window waits for OnClose, so it happens after this one closes.
        _onCloseAction = () => { SceneManager.Instance.AddScene<PlayerTransferDialogWindow>(null, _param); };
        Close();
    }

    private void OnCloseClick()
    {
        _onCloseAction = null;
        Close();
    }

    protected override void OnClose()
    {
        if (_onCloseAction != null)
        {
            _onCloseAction.Invoke();
            _onCloseAction = null;
        }

        base.OnClose();
    }

    public override bool TryClose()
    {
        // The back key acts as the close button and drops any pending action.
        OnCloseClick();
        return true;
    }
}
