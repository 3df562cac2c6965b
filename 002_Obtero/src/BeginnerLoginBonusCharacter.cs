/*
 * Brings in a talking character: Setup configures the talker and records the slide start, Show
 * slides the character in from the left and then opens the speech balloon, and HideAndShowMessage
 * closes the current balloon before opening the next one. Each onComplete runs only from the
 * balloon's completion callback.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

public class BeginnerLoginBonusCharacter : BaseScript
{
    const float SHOW_CHARACTER_DELAY_TIME = 0.9f;

    [SerializeField]
    GameObject _characterObj;
    [SerializeField]
    CharacterTalker _characterTalker;
    [SerializeField]
    SlideObject _slideObj;
    [SerializeField]
    BeginnerLoginBonusBalloon _balloon;

    public delegate void OnComplete();

    public void Setup()
    {
        _characterTalker.SetUp(201, CharacterPicture.Size.Large, false);
        // slideDirection is set through the class, so this Left setting is shared by every
        // SlideObject.
        SlideObject.slideDirection = SlideObject.SlideDirection.Left;
        _characterObj.gameObject.SetActive(true);
        _slideObj.InitOriginalPosition();
        _characterTalker.HideMessage();
    }

    public void Show(string message, bool isShowArrow = false, OnComplete onComplete = null)
    {
        // The static Ready call comes before SlideIn on this instance.
        SlideObject.Ready();
        _slideObj.SlideIn(() =>
        {
            // The balloon opens only after the slide, which gets a 0.9 second delay, has finished.
            ShowMessage(message, isShowArrow, onComplete); 
        }, SHOW_CHARACTER_DELAY_TIME);
    }

    public void ShowMessage(string message, bool isShowArrow = false, OnComplete onComplete = null)
    {
        _balloon.Show(message, MasterDataManager.GetCutie(201L).name, isShowArrow, () =>
        {
            if (onComplete != null)
                onComplete();
        });
    }

    public void HideAndShowMessage(string message, bool isShowArrow = false, OnComplete onComplete = null)
    {
        _balloon.Hide(() => 
        {
            ShowMessage(message, isShowArrow, onComplete); 
        });
    }

    public void SetCharacterExpression(CharacterExpression expression)
    {
        _characterTalker.expression = expression;
    }
}
