/*
 * Keeps the callbacks for one practice-menu session. It opens the menu window, routes give-up
 * through the confirm window and passes the final choice to the caller. The shared instance is
 * dropped after either outcome, so the next Open starts from a new object.
 */
using System;
using Beltelio;

public class PracticeMenu
{
    private Action _onGiveUp;
    private Action _onCancel;

    private bool _inPractice;

    // -------------------------------------------------------
    // Singleton化

    private static PracticeMenu _instance;
    private static PracticeMenu Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PracticeMenu();
            }
            return _instance;
        }
    }

    public static void Open(Action onGiveUp, Action onCancel, bool _inPractice = true)
    {
        Instance.Show(onGiveUp, onCancel, _inPractice);
    }

    private void Show(Action onGiveUp, Action onCancel, bool inPractice)
    {
        _onGiveUp = onGiveUp;
        _onCancel = onCancel;
        _inPractice = inPractice;

        // OnCancel serves both the menu's back button and the confirm window's cancel button.
        PracticeMenuWindow.Open(OnGiveUp, OnCancel);
    }

    private void OnGiveUp()
    {
        PracticeGiveupConfirmWindow.Open(OnGiveUpConfirm, OnCancel, _inPractice);
    }

    private void OnGiveUpConfirm()
    {
        if (_onGiveUp != null)
        {
            _onGiveUp();
        }

        _instance = null;
    }

    private void OnCancel()
    {
        if (_onCancel != null)
        {
            _onCancel();
        }

        _instance = null;
    }
}
