/*
 * Plays the beginner login bonus screen as a short sequence of steps driven by taps. InitWithParam
 * keeps the MyPageResponse, and InitAsync loads the atlas. It then sets up the board, talking
 * character, cut-in character, title and a hidden next button from the first bonus entry's login
 * data. StartScene shows the first step, and each PanelSetup call shows the current PanelState and
 * advances it by one. Each tap switches the tap button off and the step's completion callback
 * switches it back on, but the third step of either sequence instead arms the next button, which
 * moves on to MyPageMainScene with the same response.
 */
using Beltelio.Scene;
using System;
using UnityEngine;
using Beltelio;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

public class BeginnerLoginBonusScene : SceneRoot
{
    #region フィールド
    /// <summary>
    /// ログインボーナス日数
    /// </summary>
    public const int BONUS_DAY_COUNT = 7;
    /// <summary>
    /// Formatted with the login day count to pick the day's line, e.g. day 3 gives
    /// beginner_login_bonus_list_serif_3.
    /// </summary>
    private const string LIST_SERIF_KEY = "beginner_login_bonus_list_serif_{0}";
    #endregion

    #region 内部クラス

    /// <summary>
    /// パネルの状態
    /// </summary>
    public enum PanelState
    {
        /// <summary>
        /// Declaration order is playback order: PanelSetup advances by adding one to the value, so
        /// the members must stay in this order. A normal day starts at NormalDayFirst and a final
        /// day at FinalDayFirst; each sequence stops after its third step because that step does
        /// not turn the tap button back on.
        /// </summary>
        NormalDayFirst,     // ---- 1~6日目:キャラ発言+Joyにして発言
        NormalDaySecond,    // ---- 1~6日目:当日分更新してJoyにして発言
        NormalDayThird,     // ---- 1~6日目:「次のログインボーナス」の発言
        FinalDayFirst,      // ---- 7日目:カットイン表示＆逃がしポケモンが喜んで発言
        FinalDaySecond,     // ---- 7日目:リストなどを奥へ + 更に「ほしいアイテムを選ぼう!」と喋る
        FinalDayThird,      // ---- 7日目:当日分更新してJoyにして発言
    }
    #endregion

    #region インスペクター変数
    /// <summary>
    /// 掲示板
    /// </summary>
    [SerializeField]
    private BeginnerLoginBonusBoard _bonusBoard = null;

    /// <summary>
    /// 主人公(会話担当)
    /// </summary>
    [SerializeField]
    private BeginnerLoginBonusCharacter _character = null;

    /// <summary>
    /// 画面タップ用ボタン
    /// </summary>
    [SerializeField]
    private GameObject _tapButtonObj = null;

    /// <summary>
    /// "次の進む"ボタンのラベル
    /// </summary>
    [SerializeField]
    private UILabel _nextButtonLabel = null;

    /// <summary>
    /// "次に進む"ボタンのanim
    /// </summary>
    [SerializeField]
    private Animation _nextButtonAnim = null;

    /// <summary>
    /// カットイン用キャラクター
    /// </summary>
    [SerializeField]
    private BeginnerLoginBonusCutinCharacter _cutinCharacter = null;

    /// <summary>
    /// タイトルオブジェ
    /// </summary>
    [SerializeField]
    private GameObject _titleObj = null;

    /// <summary>
    /// "次に進む"ボタン用メッセージ
    /// </summary>
    [SerializeField]
    private UIButtonMessage _nextButtonMessage = null;

    /// <summary>
    /// "次に進む"ボタン用エフェクト
    /// </summary>
    [SerializeField]
    private ButtonEffect _nextButtonEffect = null;

    #endregion

    #region プライベート関数

    /// <summary>
    /// Set from the scene parameter in InitWithParam, read for the first bonus entry's login data
    /// during setup, and handed on unchanged to MyPageMainScene.
    /// </summary>
    private MyPageResponse _myPageResponseData = null;
    /// <summary>
    /// 現在のパネルの状態
    /// </summary>
    private PanelState _panelState;
    #endregion

    #region 実装

    /// <summary>
    /// Both handlers are reached by name through NGUI's UIButtonMessage, which calls them as
    /// messages, so the functionName strings must match the method names exactly even though the
    /// methods are private.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The scene file wired the screen's tap and the next button to these handlers.
        UIButtonMessage m = _tapButtonObj.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapButton";
        _nextButtonMessage.target = gameObject; _nextButtonMessage.functionName = "OnNextButton";
    }

    public override BgmId bgmId
    {
        get { return BgmId.Cutie; }
    }

    /// <summary>
    /// 共通UI タイプ
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.Empty;
    }

    /// <summary>
    /// 共通引数で初期化処理を呼んだ後に呼ばれる
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // Cleared first so that a parameter of any other type, or null, leaves the field null
        // rather than holding an earlier value.
        _myPageResponseData = null;

        // パラメーター取得
        if (sceneParam is MyPageResponse)
        {
            _myPageResponseData = (MyPageResponse)sceneParam;
        }

        // エラーチェック
        if (_myPageResponseData == null)
        {
            return;
        }
    }
    /// <summary>
    /// Scene初期化
    /// </summary>
    /// <param name="onComplete"></param>
    public override void InitAsync(System.Action onComplete)
    {
        // On a failed atlas load the error is reported and base.InitAsync still runs, so the scene
        // finishes initializing without the board, characters or button being set up.
        LoadAssetBundleAtlas(success =>
            {
                if (success)
                {
                    InitAfterLoadAtlas(onComplete);
                }
                else
                {
                    SystemMessageManager.Instance.HandleError(Metadata.CreateError(global::Obtero.Models.Data.ErrorData.ErrorId.ClientCantLoadAssetBundle));
                    base.InitAsync(onComplete);
                }
            }
        );
    }
    /// <summary>
    /// アトラスのロードが終わってから初期化設定を行う
    /// </summary>
    /// <param name="onComplete"></param>
    private void InitAfterLoadAtlas(System.Action onComplete)
    {
        // Requires a MyPageResponse with at least one bonus entry, and only the first entry is
        // used. A count equal to BONUS_DAY_COUNT (7) selects the final-day sequence; any other
        // count selects the normal one.
        bool allBonusComplete = _myPageResponseData.bonuses[0].userLogin.loginDaysCount == BONUS_DAY_COUNT;

        // パネルの状態
        _panelState = allBonusComplete ? PanelState.FinalDayFirst : PanelState.NormalDayFirst;

        // 次へボタンのラベル設定
        SetNextButtonLabel(_myPageResponseData.bonuses[0].userLogin.loginDaysCount);

        // 送られてきたデータとパネルの状態を元に掲示板を作成する
        _bonusBoard.Setup(_myPageResponseData.bonuses[0].userLogin, allBonusComplete);

        // 主人公(会話担当)の初期化処理
        _character.Setup();

        // カットイン用キャラ初期化
        _cutinCharacter.Setup(_myPageResponseData.bonuses[0].userLogin.GetLoginBonus(BONUS_DAY_COUNT));

        // 次へボタンの初期化
        _nextButtonAnim.gameObject.SetActive(false);
        // The button is hidden and cannot be tapped; ShowNextButton and SetupNextButtonCollider
        // later undo these two parts separately.
        _nextButtonMessage.enabled = false;
        _nextButtonEffect.enabled = false;

        // タイトルは最終日のみ
        _titleObj.SetActive(allBonusComplete);

        // super
        base.InitAsync(onComplete);
    }
    /// <summary>
    /// Sceneの処理開始
    /// </summary>
    public override void StartScene()
    {
        // The first step is shown here without a tap; every later step comes from OnTapButton.
        base.StartScene();

        // パネルの内容を最新状態に
        PanelSetup();
    }

    /// <summary>
    /// [次に進むボタン]
    /// </summary>
    private void OnNextButton()
    {
        // マイマイページへ
        SceneManager.Instance.AddScene<MyPageMainScene>(() =>
        {
            // The new scene receives the same response data, and this scene is removed only inside
            // the callback handed to AddScene.
            Remove(false);
        }, _myPageResponseData, false);
    }

    /// <summary>
    /// [タップボタン]
    /// </summary>
    private void OnTapButton()
    {
        // Hidden before advancing so that repeated taps cannot skip steps; the step shows it again
        // through TapButtonEnable.
        _tapButtonObj.gameObject.SetActive(false);
        PanelSetup();
    }

    private void TapButtonEnable()
    {
        _tapButtonObj.SetActive(true);
    }
    /// <summary>
    /// 現在のパネルの状態に合わせて表示を変更する
    /// </summary>
    private void PanelSetup()
    {
        // Each case shows one step. The cases that pass TapButtonEnable allow another tap, while
        // NormalDayThird and FinalDayThird make the next button tappable once their message
        // callback runs.
        switch (_panelState)
        {
        case PanelState.NormalDayFirst:
            _bonusBoard.Show();
            _character.Show(
                Localization.instance.Get(string.Format(LIST_SERIF_KEY, _myPageResponseData.bonuses[0].userLogin.loginDaysCount)),
                true,
                TapButtonEnable);

            break;

        case PanelState.NormalDaySecond:
            _bonusBoard.UpdatePanel(_panelState);
            _character.SetCharacterExpression(Obtero.Const.CharacterExpression.Joy);
            _character.HideAndShowMessage(Localization.instance.Get("beginner_login_bonus_detail_serif_normal"),
                true,
                TapButtonEnable);
            break;

        case PanelState.NormalDayThird:
            _bonusBoard.UpdatePanel(_panelState);
            _character.SetCharacterExpression(Obtero.Const.CharacterExpression.Normal);
            _character.HideAndShowMessage(Localization.instance.Get("beginner_login_bonus_notice_serif"),
                false,
                () => 
                {
                    SetupNextButtonCollider();
                }
                );
            // The button appears and animates at once, but it only responds after
            // SetupNextButtonCollider runs in the message callback.
            ShowNextButton();
            break;

        case PanelState.FinalDayFirst:
            _cutinCharacter.Show(TapButtonEnable);
            break;

        case PanelState.FinalDaySecond:
            _character.SetCharacterExpression(Obtero.Const.CharacterExpression.Normal);
            _cutinCharacter.Hide();
            _bonusBoard.Show();
            // The day-7 key is written out here rather than formatted from LIST_SERIF_KEY, and it
            // matches the key that formatting with 7 would give.
            _character.Show(Localization.instance.Get("beginner_login_bonus_list_serif_7"), true, TapButtonEnable);
            break;

        case PanelState.FinalDayThird:
            _bonusBoard.UpdatePanel(_panelState);
            _character.SetCharacterExpression(Obtero.Const.CharacterExpression.Joy);
            _character.HideAndShowMessage(Localization.instance.Get("beginner_login_bonus_detail_serif_final"),
                false,
                () =>
                {
                    SetupNextButtonCollider();
                }
                );
            ShowNextButton();
            break;
        }
        // Advances to the next member, e.g. NormalDayFirst (0) becomes NormalDaySecond (1); after
        // FinalDayThird (5) the value is 6, which no case handles.
        _panelState = (PanelState)((int)_panelState + 1);
    }

    /// <summary>
    /// Normal days show how many days remain: on day 3 the label text is formatted with 7 - 3 = 4.
    /// On the final day the final-day text is used with no format argument.
    /// </summary>
    private void SetNextButtonLabel(int loginDaysCount)
    {
        if (loginDaysCount != BONUS_DAY_COUNT)
        {
            var loginDaysCountUnit = Localization.instance.Get("beginner_login_bonus_button_label_normal_day");
            _nextButtonLabel.text = string.Format(loginDaysCountUnit, (BONUS_DAY_COUNT - loginDaysCount));
        }
        else
        {
            var loginDaysCountUnit = Localization.instance.Get("beginner_login_bonus_button_label_final_day");
            _nextButtonLabel.text = string.Format(loginDaysCountUnit);
        }
    }

    /// <summary>
    /// Only reveals and animates the button; tapping stays off until SetupNextButtonCollider runs.
    /// </summary>
    private void ShowNextButton()
    {
        _nextButtonAnim.gameObject.SetActive(true);
        _nextButtonAnim.Play();
    }

    private void SetupNextButtonCollider()
    {
        _nextButtonMessage.enabled = true;
        _nextButtonEffect.enabled = true;
    }

    #endregion
}
