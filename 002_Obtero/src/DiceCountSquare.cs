/*
 * Handles the square that adds its dice count to the practice state's remaining dice when the
 * avatar stops on it. SetUp reads the count from the square's attrs and picks the icon sprite from
 * it. OnStop updates the state, turns the square into a normal square and saves resume data before
 * any animation. After an optional tutorial talk it runs CoPlayAnime, which plays the dice
 * animation, flips the square, rebuilds it with SetUpSquare and ends the stop.
 */
using System;
using System.Collections;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// サイコロ枚数を増減するマス
/// </summary>
public class DiceCountSquare : FlippableSquare
{
    /// <summary>
    /// Read from the attrs; it is added to remainDiceCount and also used in the icon name and the
    /// dice animation.
    /// </summary>
    private int _diceCount;

    protected override string flipSquareImageNamePrefix { get { return "square_dice_change_"; } }

    /// <summary>
    /// 最初に呼ばれる初期化メソッド
    /// </summary>
    /// <param name="practiceController"></param>
    /// <param name="index"></param>
    /// <param name="square"></param>
    /// <param name="squareData"></param>
    /// <param name="onPassFinished"></param>
    /// <param name="onStopFinished"></param>
    public override void SetUp(PracticeController practiceController, int index, SquareBase square, SquareData squareData, Action onPassFinished, Action onStopFinished)
    {
        base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);
        var diceCountSquareAttrs = squareData.GetTypedAttrs<DiceCountSquareAttrsData>();
        _diceCount = diceCountSquareAttrs.diceCount;
        var icon = _flatWidgets[0] as UISprite;
        // For example, a count of 3 selects the sprite "square_obj_dice_3".
        icon.spriteName = "square_obj_dice_" + _diceCount;
    }

    /// <summary>
    /// 出現したての時
    /// </summary>
    public override void PrepareStop()
    {
        SetSolidWidgetsDisplay(false);
        SetFlatWidgetsDisplay(false);
    }

    /// <summary>
    /// 止まった時
    /// </summary>
    public override void OnStop()
    {
        PrepareStop();

        var practiceService = PracticeServiceGenerated.New();
        var state = practiceService.GetState();
        // The state change and the normal square data are saved before any animation plays.
        state.remainDiceCount += _diceCount;
        // Because the data is replaced here, the square that SetUpSquare later rebuilds at this
        // index is a normal one.
        state.ChangeSquareData(_squareIndex, SquareData.CreateNormalSquareData());
        practiceService.SaveResumeData();

        _practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand);

        // 最初の操作説明だったら
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            // In the tutorial PrepareTalk is skipped, and CoPlayAnime waits until the talk closes.
            _practiceController.HideSquareArrow();
            var firstTutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
            var story = firstTutorialState.storyInfo.cardUseAfter;
            TalkLargeScene.Open(
                story,
                OnTutGuideComplete,
                null,
                TalkSceneBase.CloseType.Auto,
                buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_card_use_after"))
                );
            return;
        }

        PrepareTalk();
        StartCoroutine(CoPlayAnime());
    }

    // チュートリアルガイド完了時
    void OnTutGuideComplete()
    {
        StartCoroutine(CoPlayAnime());
    }

    /// <summary>
    /// マスを出る時
    /// </summary>
    public override void OnLeave()
    {
        SetSolidWidgetsDisplay(true);
    }

    private IEnumerator CoPlayAnime()
    {
        // アバターの移動処理と次の移動処理が重なり次の移動先をすっ飛ばしてしまう現象が起きていたので
        // 最初にアバターにその場での待機を指示し一定時間空ける
        _practiceController.StayAvatar();
        yield return new WaitForSeconds(0.1f);
        bool waiting = true;
        // The animation's callback clears the flag, and the loop below polls it once per frame.
        _practiceController.PlayDiceGetAnimation(new Vector3(0, 90, 0), _diceCount, delegate
        {
            waiting = false;
        });
        while (waiting)
        {
            yield return null;
        }

        // Waits for the flip to finish before the talk plays.
        yield return StartCoroutine(CoFlipSquare());
        TalkPlay(null, TalkBase.CompleteType.None);

        yield return new WaitForSeconds(0.2f);
        // 最初の操作説明だったら
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            var firstTutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
            var story = firstTutorialState.storyInfo.diceCountAfter;
            // The talk only opens here; the rebuild and _onStopFinished below run without waiting
            // for it to close.
            TalkLargeScene.Open(
                story,
                _practiceController.SpotlightDiceButton,
                null,
                TalkSceneBase.CloseType.Auto,
                buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_dice_count_after"))
                );
        }

        // Rebuilds the square from the normal data saved in OnStop, then ends the stop.
        _practiceController.SetUpSquare(_squareIndex);
        _onStopFinished();
    }
}
