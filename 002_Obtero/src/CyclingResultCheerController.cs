/*
 * Shows a cheer bonus countdown panel. Setup(DateTime, int) stores the expiry, may pick a
 * multiplier sprite, and starts UpdateTime once per second. UpdateTime draws the remaining mm:ss.
 * When the time reaches zero it shows 00:00, fades the panel to gray and stops itself. Setup(int)
 * instead puts a plain count on the same number image. Format cancels the loop, so a panel reused
 * after Format needs Setup again to restart the countdown.
 */
using System;
using UnityEngine;

public class CyclingResultCheerController : Beltelio.Scene.BaseScript
{
    public delegate void NextShowDelegate();

    [SerializeField]
    private NumberImage _mainNumber;

    [SerializeField]
    private UISprite _timesNumber;

    [SerializeField]
    private SlideInOutObject _slideObject;

    [SerializeField]
    private ColorObject _colorObject;

    private DateTime _expireTime;

    /// <summary>
    /// 距離を取得したときのシーン設定
    /// </summary>
    /// <param name="expireAt">ボーナスの終了時間</param>
    /// <param name="times">追加される応援の数</param>
    public void Setup(DateTime expireAt, int times = 0)
    {
        this._expireTime = expireAt;

        // A times of 0 keeps the sprite already set in the scene; for example, a times of 2
        // selects the sprite whose name ends in "2".
        if(times != 0 && this._timesNumber != null)
        {
            this._timesNumber.spriteName = "result_info_seishun_" + times;
        }

        this.InvokeRepeating("UpdateTime", 0.1f, 1f);
    }

    /// <summary>
    /// 集めたアミュレットの合計数
    /// </summary>
    /// <param name="amuletNumber"></param>
    public void Setup(int amuletNumber)
    {
        this._mainNumber.SetNumber(amuletNumber);
    }

    public void Show(bool showImmediate)
    {
        this._slideObject.SlideIn(showImmediate, null);
    }

    public override void Format()
    {
        base.Format();

        this.CancelInvoke("UpdateTime");
    }

    private void UpdateTime()
    {
        var time = this._expireTime - Beltelio.Util.DateTimeUtil.Now;

        if(time.TotalSeconds <= 0)
        {
            this._mainNumber.SetNumberFormat("00:00");

            this._colorObject.ChangeColor(new Color32(64, 64, 64, 255), 0.3f, null, Holoville.HOTween.EaseType.Linear);

            this.CancelInvoke("UpdateTime");
        }
        else
        {
            // Only the Minutes and Seconds parts are drawn, so hours drop out: 1h 2m 5s left is
            // shown as 02:05.
            this._mainNumber.SetNumberFormat(string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds));

            // Color is set back to white on every tick, so a panel grayed by an earlier countdown
            // shows normally once Setup restarts it.
            this._colorObject.color = new Color32(255, 255, 255, 255);
        }
    }
}
