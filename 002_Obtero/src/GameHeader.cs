/*
 * Drives the game header. An extension maps Full, Show and Hide to local heights, raised by 50
 * under a safe area, and the headerPosition setter tweens between them while blocking scoreboard
 * clicks. A sub-content panel slides separately: it is hidden before the header moves to Hide and
 * shown after the header leaves Hide, if enabledSubContent allows. Setup fills the scoreboard's
 * team names and played inning data from the selected game.
 */
using UnityEngine;
using System;
using Obtero.Service;

/// <summary>
/// ヘッダー表示状態拡張
/// </summary>
public static class DTHeaderPositionExt
{
    static readonly Vector3 headerFullPosition = new Vector3(0, 388, 0);
    static readonly Vector3 headerShowPosition = new Vector3(0, 615, 0);
    static readonly Vector3 headerHidePosition = new Vector3(0, 780, 0);
    public static Vector3 Position(this GameHeaderPosition self)
    {
        // The header's safe-area offset is opposite in sign to the footer's: +50 here against -50
        // there.
        var safeAreaOffset = CameraManager.hasSafeArea ? new Vector3(0f, 50f, 0f) : Vector3.zero;
        switch (self)
        {
            case GameHeaderPosition.Full:
                return headerFullPosition + safeAreaOffset;

            case GameHeaderPosition.Show:
                return headerShowPosition + safeAreaOffset;

            case GameHeaderPosition.Hide:
                return headerHidePosition + safeAreaOffset;
        }
        // Values outside the three cases fall through to Vector3.zero.
        return Vector3.zero;
    }
}

public class GameHeader : GameMainContent
{
    [SerializeField]
    Scoreboard _scoreboard;
    public Scoreboard scoreboard { get { return _scoreboard; } }

    [SerializeField]
    GameObject _subContentRoot;

    //位置変更にかかる時間
    private readonly float _subContentPositonChangeDuration = 0.1f;
    private readonly float _positonChangeDuration = 0.2f;

    //サブコンテンツ有効
    private bool _enabledSubContent = true;

    //ヘッダーのポジション
    private GameHeaderPosition _headerPosition = GameHeaderPosition.Hide;

    #region プロパティ
    /// <summary>
    /// サブコンテンツ有効設定
    /// </summary>
    /// <value>The enabled sub content.</value>
    public bool enabledSubContent
    {
        get
        {
            return _enabledSubContent;
        }
        set
        {
            _enabledSubContent = value;
        }
    }

    /// <summary>
    /// ヘッダー表示ポジション
    /// </summary>
    /// <value>The header position.</value>
    public GameHeaderPosition headerPosition
    {
        #region Get
        get
        {
            return _headerPosition;
        }
        #endregion

        #region Set
        // Clicks stay disabled from the start of a move until the tween's completion callback turns
        // them back on. When the value is unchanged, nothing moves and clickable is left as it is.
        set
        {
            //現在のポジション状態から指定したポジション状態に移動
            if (_headerPosition != value)
            {
                //Playなどから俺の好きに動かすと、手動で多重クリックが起きる
                _scoreboard.clickable = false;
                // When going to Hide, the sub-content slides away first, and the header tween
                // starts only in that callback, so the two moves run one after the other.
                if(value == GameHeaderPosition.Hide)
                {
                    SubContentHide(delegate()
                    {
                        TweenToPosition(_positonChangeDuration, value.Position(), delegate()
                        {
                            _scoreboard.clickable = true;
                        });
                    });
                }
                else
                {
                    // This still reads the old state, because _headerPosition is updated only at
                    // the end of the setter; for example, Hide to Show slides the header in and
                    // then shows the sub-content.
                    if (headerPosition == GameHeaderPosition.Hide)
                    {
                        TweenToPosition(_positonChangeDuration, value.Position(), delegate()
                        {
                            _scoreboard.clickable = true;

                            if(enabledSubContent) SubContentShow();
                        });
                    }
                    else
                    {
                        TweenToPosition(_positonChangeDuration, value.Position(), delegate()
                        {
                            _scoreboard.clickable = true;
                        });
                    }
                }

                // Stored right away, before any tween ends, so another assignment during a move
                // compares against the new target, not the visible position.
                _headerPosition = value;
            }
        }
        #endregion
    }
    #endregion

    #region private method
    public void SubContentShow(Action onComplete = null)
    {
        // Without a sub-content root, the callback still runs at once, so a header move chained on
        // it still happens.
        if (_subContentRoot == null) {
            if (onComplete != null) onComplete();
            return;
        }
        // Sub-content is shown at y 15 and hidden at y 175 in its parent's local space.
        var pos = new Vector3(0, 15, 0);
        TweenToPosition(_subContentRoot.transform, _subContentPositonChangeDuration, pos, delegate
        {
            if (onComplete != null) onComplete();
        });
    }

    public void SubContentHide(Action onComplete = null)
    {
        SubContentHide(onComplete, _subContentPositonChangeDuration);
    }

    public void SubContentHide(Action onComplete, float duration)
    {
        if (_subContentRoot == null) {
            if (onComplete != null) onComplete();
            return;
        }
        var pos = new Vector3(0, 175, 0);
        // A duration of zero or less snaps the panel into place and calls back synchronously
        // instead of tweening.
        if (duration > 0)
        {
            TweenToPosition(_subContentRoot.transform, duration, pos, delegate
            {
                if (onComplete != null) onComplete();
            });
        }
        else
        {
            _subContentRoot.transform.localPosition = pos;
            if (onComplete != null) onComplete();
        }
    }
    #endregion

    #region MonoBehaviour
    public override void Awake()
    {
        base.Awake();
        // Starts at the hidden position to agree with the initial _headerPosition of Hide.
        transform.localPosition = GameHeaderPosition.Hide.Position();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Format()
    {
        base.Format();
    }
    #endregion

    #region Interface
    /// <summary>
    /// Setup the specified onComplete.
    /// </summary>
    /// <param name="onComplete">On complete.</param>
    public void Setup(Action onComplete)
    {
        // The first team name comes from the batting-first side and the second from the
        // fielding-first side; the inning data and the hit and error counts are both set up with
        // the current inning.
        var gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
        var teamShortName0 = gameDetail.GetTeamShortName(Obtero.Const.GameInningType.BattingFirst);
        var teamShortName1 = gameDetail.GetTeamShortName(Obtero.Const.GameInningType.FieldFirst);

        _scoreboard.SetName(Obtero.Const.GameInningType.BattingFirst, teamShortName0);
        _scoreboard.SetName(Obtero.Const.GameInningType.FieldFirst, teamShortName1);

        var gameData = gameDetail.data;
        _scoreboard.SetupPlayedData(gameDetail, gameData.currentInning);
        _scoreboard.SetupPlayedDataHitAndErrorCount(gameDetail, gameData.currentInning);

        if (onComplete != null) onComplete();
    }
    #endregion
}
