/*
 * Groups a dice and its remaining-count display inside one slide button, exposes both, and slides
 * the group in or out either immediately or animated. isShowing reads the slide component's own
 * shown flag.
 */
using UnityEngine;

public class FishingDice : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private SlideInOutButton _slideInOut;
    [SerializeField]
    private Dice _dice;
    [SerializeField]
    private RemainDiceCountDisplay _remainDiceCountDisplay;
    
    public Dice dice { get { return _dice; } }
    public RemainDiceCountDisplay remainCount { get { return _remainDiceCountDisplay; } }

    public bool isShowing { get { return _slideInOut.slideInOut.isShow; } }

    /// <summary>
    /// サイコロを表示します。
    /// </summary>
    /// <param name="isImmediate">すぐに表示、するか否か</param>
    /// <param name="onComplete">表示完了後のコールバック</param>
    public void Show(
        bool isImmediate = false,
        SlideInOutButton.CompleteDelegate onComplete = null)
    {
        // onComplete goes straight to the slide component. Hide has no matching callback.
        _slideInOut.Show(isImmediate, onComplete);
    }

    /// <summary>
    /// サイコロを非表示にします。
    /// </summary>
    /// <param name="isImmediate">すぐに非表示、するか否か</param>
    public void Hide(bool isImmediate = false)
    {
        _slideInOut.Hide(isImmediate);
    }
}
