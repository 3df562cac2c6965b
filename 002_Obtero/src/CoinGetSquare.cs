/*
 * Runs the coin-roulette stop. When the avatar lands, the square hides its widgets, optionally
 * shows a tutorial talk, and then opens the shared roulette with the square's coin list. A roll
 * adds the rolled number to the practice state's gotCoin and saves resume data, while a coroutine
 * plays the jump animation and opens the box. The roulette callbacks handle the rest: the first
 * coin hit refreshes the coin display, and hiding the box restores the UI and ends the stop
 * through _onStopFinished. In the first tutorial, two separate events must both report in before
 * the closing talk runs and the stop ends.
 */
using System;
using System.Collections;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// コインを袋からガサゴソ取り出すマス
/// </summary>
public class CoinGetSquare : RuntimeSquareBase
{
    /// <summary>
    /// Added to the base camera position only while stopped; for example, a base of (10, 0, 5)
    /// becomes (10, 120, 5).
    /// </summary>
    private Vector3 _offset = new Vector3(0, 120f, 0);
    /// <summary>
    /// Coins won on the latest roll. It is set from the roll number and cleared both when the
    /// roulette opens and on leave.
    /// </summary>
    private int _getValue;
    private Vector3 _originCameraPosition;

    public override bool ignoreCameraFix { get { return true; } }

    /// <summary>
    /// When isStop is false, the base position passes through unchanged, so the offset changes only
    /// the stop view.
    /// </summary>
    public override Vector3 GetCameraPosition(bool isStop)
    {
        Vector3 position = base.GetCameraPosition(isStop);
        if (isStop)
        {
            position += _offset;
        }
        return position;
    }

    /// <summary>
    /// アイコン
    /// </summary>
    public override UISprite icon { get { return _solidWidgetGroups[1].widgets[0] as UISprite; } }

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
    }

    /// <summary>
    /// マスの3Dモデル部分は残す
    /// </summary>
    public override void PrepareStop()
    {
        // Only the solid widgets are hidden here, and OnLeave shows them again.
        SetSolidWidgetsDisplay(false);
    }

    /// <summary>
    /// 止まった時
    /// </summary>
    public override void OnStop()
    {
        PrepareStop();
        _practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand);

        // チュートリアル中の場合
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            // In the first tutorial the roulette opens from the talk's close callback instead of
            // directly, so ShowRoulette runs after the story.
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            var story = state.storyInfo.coinGetBefore;
            TalkLargeScene.Open(
                story,
                ShowRoulette,
                null,
                TalkSceneBase.CloseType.Auto,
                buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_coin_get_before"))
                );
            return;
        }

        ShowRoulette();
    }

    private void ShowRoulette()
    {
        _practiceController.ShowShield(10);

        _practiceController.HideFooterUI();
        _practiceController.HideSubHeader();

        _getValue = 0;
        var practiceService = PracticeServiceGenerated.New();
        var state = practiceService.GetState();

        // ToArray yields a new array, so the team-band conversion below works on that array rather
        // than on the attrs list.
        var coins = squareData.GetTypedAttrs<CoinGetSquareAttrsData>().coins.ToArray();
        // チームパワーブーストに入っているかどうか
        var hasTeamBand = state.HasTeamBand();

        if (hasTeamBand)
        {
            // The call's return value is not used, so only changes it makes inside this array
            // reach the roulette. The same flag is also passed to Show.
            ConvertToMaxArray(coins);
        }

        // サブヘッダー差し替え
        _practiceController.HideSubHeader();

        // Reset before each showing so that the first OnHitCoin of this roulette refreshes the
        // coin display.
        isHitted = false;
        // The callbacks are passed in the order box shown, roll, coin hit, box hidden, complete,
        // and together they carry the rest of this square's flow.
        _practiceController.oneRoulette.Show(coins, OnCoinBoxShowComplete, OnRoll, OnHitCoin, OnBoxHiden, OnRouletteComplete, hasTeamBand);

        // チュートリアル中の場合
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            // コイン追加チュートリアル、ルーレットチュートリアルの合計2つのチュートリアルを行う
            _tutorialRemainingTask = 2;
            Singleton<TutorialManager>.Instance.ChangeLayer(_practiceController.oneRoulette.gameObject, false);
        }
    }

    private void OnCoinBoxShowComplete()
    {
        _practiceController.rouletteButton.IsEnable = false;
        _practiceController.rouletteButton.Show(
            PracticeRouletteButton.ButtonType.CoinRoulette,
            OnRouletteButtonPress,
            true
            );
    }

    private void OnRouletteButtonPress()
    {
        // Disabled and hidden before rolling so that the button cannot start a second roll.
        _practiceController.rouletteButton.IsEnable = false;
        _practiceController.rouletteButton.Hide(false);

        _practiceController.HideShield();

        var buttonWorldPosition = _practiceController.rouletteButton.transform.position;
        _practiceController.AutoPlayAirBrushEffect(buttonWorldPosition);
        _practiceController.oneRoulette.Roll();
    }

    private bool isHitted = false;
    private int _tutorialRemainingTask = 0;

    private void OnRoll(int number)
    {
        var practiceService = PracticeServiceGenerated.New();
        _getValue = number;
        // The win is added to the shared practice state and saved as resume data right away,
        // before any animation, so the saved resume data already includes it.
        practiceService.GetState().gotCoin += _getValue;
        practiceService.SaveResumeData();
        StartCoroutine(CoPlayAnime());

        // The talk's button calls CheckTutorialComplete, which counts as one of the two tutorial
        // tasks.
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            var story = state.storyInfo.coinGetRouletteAfter;
            TalkLargeScene.Open(
                story,
                null,
                null,
                TalkSceneBase.CloseType.Manual,
                buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_coin_get_roulette_after"), null, CheckTutorialComplete)
                );
        }
    }

    private IEnumerator CoPlayAnime()
    {
        _practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.KnockJump);
        yield return new WaitForSeconds(0.01f); // 例外を回避するため 1フレーム開ける
        _practiceController.oneRoulette.Open();

        // Polls each frame until the avatar's animation ends, then returns the avatar to its idle
        // stay.
        while (_practiceController.avatar.isPlaying) { yield return null; }
        _practiceController.StayAvatar();
    }

    private void OnHitCoin()
    {
        // Only the first hit of a roulette refreshes the coin display; later hits play a spark
        // effect instead.
        if (!isHitted)
        {
            _practiceController.UpdateCoinDisplay();
            isHitted = true;
        }
        else
        {
            _practiceController.PlayCoinSpark();
        }
    }

    private void OnBoxHiden()
    {
        _practiceController.ShowFooterUI(false);
        _practiceController.ShowSubHeader(false);

        // チュートリアル中の場合
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            // In the tutorial the stop does not end here; CheckTutorialComplete decides when it
            // does.
            CheckTutorialComplete();
            return;
        }

        TalkPlay(null, TalkBase.CompleteType.None);
        _practiceController.ShowSubHeader(false);
        // Ends the stop outside the tutorial.
        _onStopFinished();
    }

    // チュートリアル完了したかチェック
    private void CheckTutorialComplete()
    {
        // Both the roulette-after talk button and OnBoxHiden call this. Starting from 2, the count
        // goes 2 to 1 to 0, so the closing talk plays on the second call, whichever of the two
        // comes last.
        _tutorialRemainingTask--;
        if (_tutorialRemainingTask == 0)
        {
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            var talkLargeScene = Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>();
            var story = state.storyInfo.coinGetAfter;
            talkLargeScene.Play(
                story,
                () =>
                {
                    _practiceController.SpotlightDiceButton();
                    _onStopFinished();
                },
                null,
                TalkSceneBase.CloseType.Auto,
                buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_coin_get_after"))
                );
        }
    }

    private void OnRouletteComplete() { }

    /// <summary>
    /// マスを出る時
    /// </summary>
    public override void OnLeave()
    {
        // Clears the win and shows the widgets that PrepareStop hid.
        _getValue = 0;
        SetSolidWidgetsDisplay(true);
    }
}
