/*
 * Drives a two-part clock display, with hours on the left and minutes on the right, from a
 * DateTime, a TimeSpan or the span remaining until a DateTime; if colon blinking is enabled at
 * Init, the colons toggle every half second until Format cancels it.
 */
using Beltelio.Scene;
using UnityEngine;

public class GlobalNaviClock : BaseScript
{
    [SerializeField]
    private NumberImage _left = null;

    [SerializeField]
    private NumberImage _right = null;

    [SerializeField]
    private GameObject _colons = null;

    [SerializeField]
    private bool _enableColonBlink;

    public override void Init()
    {
        base.Init();

        if( _enableColonBlink )
        {
            InvokeRepeating( "BlinkColon", 0.5f, 0.5f );
        }
    }

    public override void Format()
    {
        base.Format();

        CancelInvoke( "BlinkColon" );
    }

    private void BlinkColon()
    {
        if( _enableColonBlink )
        {
            // Flips visibility on each call, giving 0.5s shown and 0.5s hidden.
            _colons.SetActive( _colons.activeSelf == false );
        }
        else
        {
            // The flag was cleared after Init, so stop repeating and leave the colons shown.
            CancelInvoke( "BlinkColon" );
            _colons.SetActive( true );
        }
    }

    public void SetNumber( int leftNum, int rightNum )
    {
        _left.SetNumber( leftNum );
        _right.SetNumber( rightNum );
    }

    public void SetAt( System.DateTime date )
    {
        SetNumber( date.Hour, date.Minute );
    }

    public void SetTimeSpan( System.TimeSpan timeSpan, bool enableCount = true )
    {
        // Days are dropped, so a span of 1 day 2:05 shows 2 and 5.
        SetNumber( timeSpan.Hours, timeSpan.Minutes );
    }

    public void SetAtRemain( System.DateTime date, bool enableCount = true )
    {
        System.TimeSpan diff = date - Beltelio.Util.DateTimeUtil.Now;
        SetTimeSpan( diff, enableCount );
    }
}
