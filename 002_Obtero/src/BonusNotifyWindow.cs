/*
 * Popup that announces the next cumulative login bonus. Open packs the current bonus and an
 * optional callback into a private Param and adds the window as a scene. InitWithParam takes that
 * Param back, and InitAsync fills in the icon, name, target day and text. The next button closes
 * the window, and OnClose removes it and then runs the callback.
 */
using UnityEngine;
using Obtero;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

/// <summary>
/// ボーナスウィンドウ
/// </summary>
public class BonusNotifyWindow : WindowSceneRoot
{
    #region クラス定義
    /// <summary>
    /// 次に進むボタンを押したときに実行される時関数デリゲート
    /// </summary>
    public delegate void OnTapNextButtonDelegate();
    /// <summary>
    /// Private, so only Open can build it. InitWithParam casts the scene parameter straight to this
    /// type, so the window must be opened through Open.
    /// </summary>
    private class Param
    {
        public CumulativeLoginBonusProductLargeData bonus = null;
        public OnTapNextButtonDelegate onTapNextButton = null;
    }
    #endregion

    #region パブリックメンバー
    /// <summary>
    /// アイテムアイコン
    /// </summary>
    [SerializeField]
    private ItemIcon _itemIcon = null;

    /// <summary>
    /// 次の獲得日数ラベル
    /// </summary>
    [SerializeField]
    private UILabel _nextLoginBonusDaysCountLabel = null;

    /// <summary>
    /// 説明ラベル
    /// </summary>
    [SerializeField]
    private UILabel _explanationLabel = null;

    /// <summary>
    /// アイテム名ラベル
    /// </summary>
    [SerializeField]
    private UILabel _itemNameLabel = null;

    #endregion

    #region プライベートメンバー
    private Param _param = null;
    #endregion

    #region プライベート・プロテクト関数

    #endregion

    #region パブリック関数

    #region 起動関数

    /// <summary>
    /// 起動
    /// </summary>
    /// <param name="bonus">ログインボーナスデータ</param>
    public static void Open(CumulativeLoginBonusProductLargeData bonus, OnTapNextButtonDelegate onTapNextButton)
    {
        var _param = new Param();
        _param.bonus = bonus;
        _param.onTapNextButton = onTapNextButton;
        SceneManager.Instance.AddScene<BonusNotifyWindow>(null, _param);
    }

    #endregion

    #region 初期化処理関数

    public override void Awake()
    {
        base.Awake();
        // The scene file wired the next button to this handler.
        GameObject next = new GameObject("_nextButton"); next.transform.parent = transform;
        // The handler is reached by name through NGUI's UIButtonMessage on a child created here,
        // so the string must match OnTapNextButton.
        UIButtonMessage m = next.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapNextButton";
    }

    /// <summary>
    /// 共通引数で初期化処理を呼んだ後に呼ばれる
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _param = (Param)sceneParam;
    }

    /// <summary>
    /// Scene初期化
    /// </summary>
    /// <param name="onComplete"></param>
    public override void InitAsync(System.Action onComplete)
    {
        if (_param == null)
        {
            return;
        }

        // The window shows the bonus that comes after the one passed in, not the passed bonus
        // itself.
        var nextBonus = _param.bonus.nextCumulativeLoginBonus;

        _itemIcon.SetData(nextBonus);
        _itemNameLabel.text = nextBonus.GetProductName();
        // The label shows the day on which the next bonus is earned: with 12 cumulative days and a
        // next bonus 3 days away it reads 15.
        _nextLoginBonusDaysCountLabel.text = (MyUserData.Instance.cumulativeLoginDaysCount + _param.bonus.nextCumulativeLoginBonusDaysCount).ToString();
        _explanationLabel.text = Localization.instance.Get("bonus_notify_window_explanation_label");

        base.InitAsync(onComplete);
    }

    #endregion

    #region イベントハンドラー

    /// <summary>
    /// 次へボタン
    /// </summary>
    private void OnTapNextButton()
    {
        Close();
    }

    /// <summary>
    /// 閉じる時に呼ばれる
    /// </summary>
    protected override void OnClose()
    {
        Remove(false);

        // The callback runs after Remove(false) is called, and it is skipped when Open was given
        // no callback.
        if (_param != null &&
            _param.onTapNextButton != null)
        {
            _param.onTapNextButton();
        }
    }
    #endregion

    #endregion
}
