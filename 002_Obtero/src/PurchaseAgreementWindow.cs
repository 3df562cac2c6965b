/*
 * Asks the user to accept terms before a purchase and reports the answer through callbacks.
 * InitWithParam takes the Yes and No callbacks from a Parameter, and InitAsync clears the
 * never-confirm toggle. The tap handlers record the choice and then close. OnClose calls exactly
 * one callback, passing the toggle state to Yes, and then drops both callbacks.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// 課金時に利用規約を表示するウィンドウ
/// </summary>
public class PurchaseAgreementWindow : WindowSceneRoot
{
    #region Declare

    public sealed class Parameter
    {
        public OnYesDelegate onYes;
        public OnNoDelegate onNo;
    }

    #endregion

    #region Delegate
    public delegate void OnNoDelegate();
    public delegate void OnYesDelegate(bool neverConfirm);

    #endregion

    #region UnityField

    [SerializeField]
    private UIToggle _neverConfirmCheck;

    #endregion

    #region Field

    private OnYesDelegate _onYes;
    private OnNoDelegate _onNo;
    /// <summary>
    /// Read in OnClose. It defaults to false, so a close without either tap runs the No callback.
    /// </summary>
    private bool _isYes;

    #endregion

    #region Event handler

    public override void InitWithParam(object sceneParam)
    {
        // Any other parameter type leaves both callbacks null, so closing calls nothing.
        if (sceneParam is Parameter)
        {
            _onYes = (sceneParam as Parameter).onYes;
            _onNo = (sceneParam as Parameter).onNo;
        }

        base.InitWithParam(sceneParam);
    }
    public override void InitAsync(System.Action onComplete)
    {
        _neverConfirmCheck.value = false;
        base.InitAsync(onComplete);
    }
    #endregion

    #region UI Event

    private void OnTapNo()
    {
        _isYes = false;
        Close();
    }

    private void OnTapYes()
    {
        _isYes = true;
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (_isYes)
        {
            if (_onYes != null)
            {
                _onYes(_neverConfirmCheck.value);
            }
        }
        else
        {
            if (_onNo != null)
            {
                _onNo();
            }
        }

        _onYes = null;
        _onNo = null;
    }

    /// <summary>
    /// A close requested from outside counts as No.
    /// </summary>
    public override bool TryClose()
    {
        OnTapNo();
        return true;
    }

    #endregion
}
