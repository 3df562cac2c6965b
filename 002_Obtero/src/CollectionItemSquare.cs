/*
 * Handles the square that awards collection items. On stop it hides its widgets, optionally shows
 * a tutorial talk, and hands the awarding to the CollectionItemSquareLogic that SetUp configured
 * from the square's attrs. When the logic reports completion, the square flips, is rebuilt through
 * SetUpSquare for its index, and StopComplete ends the stop.
 */
using System;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// コレクションアイテムがもらえるマス
/// </summary>
public class CollectionItemSquare : FlippableSquare
{
    /// <summary>
    /// Assigned through the Unity inspector; SetUp configures it with this square's index,
    /// controller and attrs.
    /// </summary>
    [SerializeField]
    private CollectionItemSquareLogic _getCollectionItemLogic;

    protected override string flipSquareImageNamePrefix { get { return "square_goods_change_"; } }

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
        var squareAttrs = squareData.GetTypedAttrs<CollectionItemSquareAttrsData>();
        _getCollectionItemLogic.SetUp(index, practiceController, squareAttrs);
    }

    /// <summary>
    /// マスの3Dモデル部分は残す
    /// </summary>
    public override void PrepareStop()
    {
        SetSolidWidgetsDisplay(false);
    }

    /// <summary>
    /// 止まった時
    /// </summary>
    public override void OnStop()
    {
        PrepareStop();
        _practiceController.HideTalker();
        _practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand);

        // チュートリアル中の場合
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            // In the first tutorial the awarding starts from the talk's close callback rather than
            // right away.
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            var story = state.storyInfo.collectionGetBefore;
            TalkLargeScene.Open(
                story,
                StartGetCollectionItems,
                null,
                TalkSceneBase.CloseType.Auto,
                buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_collection_get_before"))
                );
            return;
        }

        StartGetCollectionItems();
    }

    private void StartGetCollectionItems()
    {
        // The first callback plays this square's talk; the second starts the flip that leads to
        // the end of the stop.
        _getCollectionItemLogic.StartGetCollectionItems(
            delegate { OnTalkPlay(); },
            delegate { OnGetFinish(); }
            );
    }

    private void OnTalkPlay()
    {
        TalkPlay(null, TalkBase.CompleteType.None);
    }

    private void OnGetFinish()
    {
        // The square flips first, and only after the flip is it rebuilt through SetUpSquare and
        // the stop finished.
        StartCoroutine(CoFlipSquare(() =>
        {
            _practiceController.SetUpSquare(_squareIndex);
            StopComplete();
        }));
    }

    private void StopComplete()
    {
        // チュートリアル中の場合
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            // The talk only opens here. _onStopFinished below runs without waiting for it to
            // close, and the talk's close callback spotlights the dice button.
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            var story = state.storyInfo.collectionGetAfter;
            TalkLargeScene.Open(
                story,
                _practiceController.SpotlightDiceButton,
                null,
                TalkSceneBase.CloseType.Auto,
                buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_collection_get_after"))
                );
        }

        _onStopFinished();
    }

    /// <summary>
    /// マスを出る時
    /// </summary>
    public override void OnLeave()
    {
        // Shows the widgets that PrepareStop hid.
        SetSolidWidgetsDisplay(true);
    }
}
