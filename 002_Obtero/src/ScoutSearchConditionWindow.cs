/*
 * Window for editing a search condition (play style, block and talk type) through pulldowns. It is
 * opened with a Param that holds the starting values and a callback. InitWithParam stores the
 * Param, and StartScene copies its values into the pulldowns. The submit tap only sets a flag and
 * closes the window. OnClose then reads the pulldowns and calls the Param's callback only when
 * that flag is set, so closing with back or the close button reports nothing.
 */
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// スカウトアピール詳細画面　条件入力ウインドウ
/// </summary>
public class ScoutSearchConditionWindow : WindowSceneRoot
{
    [SerializeField]
    ScoutAppealPullDownView _pullDowns;

    Param _param;
    private bool _submit = false;

    #region パブリックメソッド

    /// <summary>
    /// 開く
    /// </summary>
    /// <param name="param"></param>
    public static void Open(Param param)
    {
        Beltelio.Singleton<SceneManager>.Instance.AddScene<ScoutSearchConditionWindow>(null, param, false);
    }

    #endregion

    #region privateメソッド(overrideあり)

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnTapSubmit", "OnTapClose");
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Cleared on every init, so only a submit tap during this opening fires the callback in
        // OnClose.
        _submit = false;
    }
    
    /// <summary>
    /// パラメータ指定して初期化
    /// </summary>
    /// <param name="sceneParam"></param>
    public override void InitWithParam(object sceneParam)
    {
        // A sceneParam of another type makes this cast throw, while null leaves _param null, which
        // StartScene and OnClose both skip.
        _param = (Param) sceneParam;
        base.InitWithParam(sceneParam);
    }

    /// <summary>
    /// 開始
    /// </summary>
    public override void StartScene()
    {
        //初期値を反映
        if (_param != null)
        {
            _pullDowns.SetValues(_param.playStyle, _param.blockId, _param.talkType);
        }
        base.StartScene();
    }

    /// <summary>
    /// プルダウンクリック
    /// </summary>
    void OnClickPullDown()
    {
        // Moves the window's pop object down while a pulldown is open, and OnClosePullDown brings
        // it back up.
        if (popObject != null)
        {
            popObject.PopDown();
        }
    }

    /// <summary>
    /// プルダウン閉じる
    /// </summary>
    void OnClosePullDown()
    {
        if (popObject != null)
        {
            popObject.PopUp();
        }
    }

    /// <summary>
    /// 決定タップ
    /// </summary>
    void OnTapSubmit()
    {
        // This is the only place the flag is set; TryClose and OnTapClose close without it.
        _submit = true;
        Close();
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public override bool TryClose()
    {
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Cancel, 0);
        Close();
        return true;
    }

    /// <summary>
    /// 閉じるボタンタップ
    /// </summary>
    void OnTapClose()
    {
        Close();
    }

    /// <summary>
    /// 破棄するとき
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        //閉じたときにデータを送る
        if (_param != null && _submit)
        {
            // Values come from the pulldowns at close time, not from _param, so the user's edits
            // are what gets sent.
            var condition = _pullDowns.GetParam();
            _param.Submit(condition.playStyle, condition.blockId, condition.talkType);
        }
    }

    #endregion

    #region Paramクラス

    /// <summary>
    /// Carries the starting condition into the window and the submit callback out of it; the window
    /// reads the public fields only in StartScene.
    /// </summary>
    public class Param
    {
        /// <summary>
        /// プレイスタイル
        /// </summary>
        public UserAppealBoardLargeData.PlayStyle playStyle;

        /// <summary>
        /// ブロック
        /// </summary>
        public int? blockId;

        /// <summary>
        /// 話題
        /// </summary>
        public UserAppealBoardLargeData.TalkType talkType;

        /// <summary>
        /// 決定したとき
        /// </summary>
        private SubmitDelegate _onSubmit;

        public Param(UserAppealBoardLargeData.PlayStyle playStyle, int? blockId, UserAppealBoardLargeData.TalkType talkType, SubmitDelegate onSubmit)
        {
            this.playStyle = playStyle;
            this.blockId = blockId;
            this.talkType = talkType;
            this._onSubmit = onSubmit;
        }

        public void Submit(UserAppealBoardLargeData.PlayStyle playStyle, int? blockId, UserAppealBoardLargeData.TalkType talkType)
        {
            // With no callback given, Submit does nothing.
            if (_onSubmit != null)
            {
                _onSubmit(playStyle, blockId, talkType);
            }
        }

        public delegate void SubmitDelegate(UserAppealBoardLargeData.PlayStyle playStyle, int? blockId, UserAppealBoardLargeData.TalkType talkType);
    }

    #endregion
}
