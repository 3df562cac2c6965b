/*
 * Shows the board menu with the team notice quota and a countdown until the next notice is
 * allowed. Open packs the counts, the time and four action callbacks into a Param. The first tap
 * on any button records that button's action and closes the window, and OnClose runs the action
 * after the window is gone. A back press closes the window without running an action.
 */
using System;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

/// <summary>
/// TeamStrategyBoard作戦本部メニューウィンドウ
/// </summary>
public class TeamStrategyBoradMenuWindow : WindowSceneRoot
{
    [SerializeField]
    private UILabel _remainCountLabel;

    [SerializeField]
    private UILabel _maxCountLabel;

    [SerializeField]
    private UILabel _remainTimeLabel;

    [SerializeField]
    private Button _pushButton;

    private Param _param;
    private Action _closeAction;
    /// <summary>
    /// Guard so that only the first tap counts; InitWithParam resets it each time the window opens.
    /// </summary>
    private bool _isButtonClicked;

    public override void Awake()
    {
        base.Awake();
        // The scene file wired the menu's buttons.
        WireTaps("OnTapEditTitle", "OnTapEditContent", "OnTapDelete", "OnTapClose");
        // NGUI's UIButtonMessage sends the named method to this object when the push button is
        // clicked.
        UIButtonMessage m = _pushButton.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapNoticeTeam";
    }

    public static void Open(int maxCount, int remainCount, DateTime nextAvailableAt, Action onEditTitle, Action onEditContent, Action onNoticeTeam, Action onDelete)
    {
        Param pram = new Param(maxCount, remainCount, nextAvailableAt, onEditTitle, onEditContent, onNoticeTeam, onDelete);
        Singleton<SceneManager>.Instance.AddScene<TeamStrategyBoradMenuWindow>(null, pram, false);
    }

    public override void Format()
    {
        base.Format();

        CancelInvoke("UpdateTime");
        _param = null;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        _param = ((Param)sceneParam);
        _isButtonClicked = false;
        _closeAction = null;

        // Push needs a remaining count above zero; a count of zero disables it and turns the count
        // label red.
        if (_param.remainCount > 0)
        {
            _pushButton.IsEnabled = true;
            _remainCountLabel.color = Color.white;
        }
        else
        {
            _pushButton.IsEnabled = false;
            _remainCountLabel.color = Color.red;
        }

        _remainCountLabel.text = _param.remainCount.ToString();
        _maxCountLabel.text = _param.maxCount.ToString();
        
		// A future next-available time also disables push; UpdateTime re-enables it when the
		// countdown ends.
		if (_param.nextAvailableAt > DateTimeUtil.Now)
        {
            _pushButton.IsEnabled = false;
        }

        UpdateTime();
        // The first call fills the label at once. The repeat then updates it every second until
        // time runs out or Format cancels it.
        InvokeRepeating("UpdateTime", 1, 1);
    }

    private void UpdateTime()
    {
        TimeSpan remainTime = _param.nextAvailableAt.Subtract(DateTimeUtil.Now);

        if (remainTime.TotalSeconds > 0)
        {
            // Minutes go past 59 instead of rolling into hours. For example, 75 min 3 s shows
            // 75:03, and 5 min 9 s shows 05:09.
            string timeeText = string.Format("{0:00}:{1:00}", (remainTime.TotalMinutes >= 60 ? (int)remainTime.TotalMinutes : remainTime.Minutes), remainTime.Seconds);
            _remainTimeLabel.text = timeeText;
        }
        else
        {
            _remainTimeLabel.text = "00:00";
            CancelInvoke("UpdateTime");
            
            // With the countdown over, push is re-enabled only if notices remain.
            if (_param.remainCount > 0)
            {
                _pushButton.IsEnabled = true;
            }
        }
    }

    #region コールバック

    /// <summary>
    /// 戦略本部タイトル修正ボタン押下時処理
    /// </summary>
    private void OnTapEditTitle()
    {
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;

        // The stored action runs in OnClose, after the window closes, rather than here.
        _closeAction = _param.onEditTitle;
        Close();
    }

    /// <summary>
    /// 戦略本部本文修正ボタン押下時処理
    /// </summary>
    private void OnTapEditContent()
    {
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;

        _closeAction = _param.onEditContent;
        Close();
    }

    /// <summary>
    /// チームに通知する ボタン押下時処理
    /// </summary>
    private void OnTapNoticeTeam()
    {
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;

        _closeAction = _param.onNoticeTeam;
        Close();
    }

    /// <summary>
    /// 削除 ボタン押下時処理
    /// </summary>
    private void OnTapDelete()
    {
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;

        _closeAction = _param.onDelete;
        Close();
    }

    /// <summary>
    /// Close処理をする
    /// </summary>
    /// <returns>false:閉じれない, true:閉じていいよ</returns>
    public override bool TryClose()
    {
        // A back press takes the close path, so it obeys the tap guard and runs no action.
        OnTapClose();
        return true;
    }

    /// <summary>
    /// 閉じるボタン押下時処理
    /// </summary>
    private void OnTapClose()
    {
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;

        Close();
    }

    #endregion

    protected override void OnClose()
    {
        base.OnClose();

        // Runs the chosen action after the base close, then clears the state so a later close
        // cannot run it again.
        if (_closeAction != null)
        {
            _closeAction();
        }
        _param = null;
        _closeAction = null;
    }

    /// <summary>
    /// Snapshot of the quota and callbacks passed from the scene; InitWithParam casts the scene
    /// parameter to this type.
    /// </summary>
    public class Param
    {
        public Action onEditTitle;
        public Action onEditContent;
        public Action onNoticeTeam;
        public Action onDelete;
        public int maxCount;
        public int remainCount;
        public DateTime nextAvailableAt;

		public Param(int maxCount, int remainCount, DateTime nextAvailableAt, Action onEditTitle, Action onEditContent, Action onNoticeTeam, Action onDelete)
        {
            this.maxCount = maxCount;
            this.remainCount = remainCount;
            this.nextAvailableAt = nextAvailableAt;
            this.onEditTitle = onEditTitle;
            this.onEditContent = onEditContent;
            this.onNoticeTeam = onNoticeTeam;
            this.onDelete = onDelete;
        }
    }
}
