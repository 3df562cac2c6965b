/*
 * Shows a sliding countdown panel for an expiry time. Init starts a repeating UpdateTime call,
 * first after 0.1 s and then every second. Setup stores the expiry and marks the panel ready. Each
 * tick writes the remaining mm:ss or, once time has run out, calls Hide. Hide slides the panel out
 * and then runs Format, which cancels the timer and clears the ready flag.
 */
using UnityEngine;

public class CyclingFeverTimeController : Beltelio.Scene.BaseScript
{
    public delegate void CompleteDelegate();

    [SerializeField]
    private SlideInOutObject _slideObject;

    [SerializeField]
    private UILabel _remainingTime;

    private bool _isReady = false;
    public bool isReady
    {
        get { return _isReady; }
    }

    private System.DateTime _expireTime;

    public override void Init()
    {
        base.Init();
        InvokeRepeating("UpdateTime", 0.1f, 1);
    }

    public override void Format()
    {
        base.Format();
        CancelInvoke("UpdateTime");
        _isReady = false;
    }

    public void Show(bool showImmediate, CompleteDelegate onComplete)
    {
        Debug.Log("Show");
        gameObject.SetActive(true);
        _slideObject.SlideIn(showImmediate, () =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    public void Hide()
    {
        Debug.Log("Hide");
        _slideObject.SlideOut(false, () =>
        {
            Format();
        });
    }

    public void Setup(System.DateTime expireAt)
    {
        _expireTime = expireAt;
        _isReady = true;
    }

    public void UpdateTime()
    {
        // Before Setup, _expireTime is DateTime.MinValue, so this is negative and the first tick
        // hides the panel.
        var time = _expireTime - Beltelio.Util.DateTimeUtil.Now;

        if (time.TotalSeconds <= 0)
        {
            Hide();
        }
        else
        {
            // Minutes is the TimeSpan component, so hours are dropped: 1 h 5 m 3 s shows 05:03.
            _remainingTime.text = string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }
    }
}
