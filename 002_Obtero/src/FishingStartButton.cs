/*
 * Controls the start button: it shows the required physical cost, switches between normal and boss
 * icons, toggles a tap effect and slides the button in or out through SlideInOutButton.
 */
using UnityEngine;
using Beltelio.Scene;
using static Obtero.Const;

public class FishingStartButton : BaseScript
{
    [SerializeField]
    private NumberImage _requirePhysicalNumber;
    [SerializeField]
    private SlideInOutButton _slideInOut;
    [SerializeField]
    private GameObject _normalIcon;
    [SerializeField]
    private GameObject _bossIcon;

    [SerializeField]
    private GameObject _tapEffect;

    /// <summary>
    /// Reads the show state of the slide component, so it reflects Show and Hide.
    /// </summary>
    public bool isShowing { get { return _slideInOut.slideInOut.isShow; } }

    public void SetRequirePhysical(int requirePhysical)
    {
        _requirePhysicalNumber.number = requirePhysical;
    }

    public void SetUpNormal()
    {
        _normalIcon.SetActive(true);
        _bossIcon.SetActive(false);
    }

    public void SetUpBoss()
    {
        _normalIcon.SetActive(false);
        _bossIcon.SetActive(true);
    }

    public void ShowTapEffect()
    {
        _tapEffect.SetActive(true);
    }

    public void HideTapEffect()
    {
        _tapEffect.SetActive(false);
    }

    public void Show()
    {
        _slideInOut.Show(false);
    }

    public void Hide()
    {
        _slideInOut.Hide(false);
    }
}
