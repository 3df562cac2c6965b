/*
 * Picker for a fielder's wish position, made of one balloon per position. Awake creates the
 * balloons, Init sends each balloon's tap to OnTapBalloon, and Format unhooks the balloons and
 * forgets the current one. A tap makes that balloon play its chosen animation and reports its
 * position through the base class, while ResetChoice sends the chosen balloon back to floating.
 */
using UnityEngine;

using static Obtero.Const;

/// <summary>
/// 希望ポジション（野手）選択画面.
/// </summary>
public class OrderWishPositionChoiceViewFielder : OrderWishPositionChoiceViewBase {
    
    // ======================================.
    #region [public method]; 
    // ======================================.
    public override void Awake() {
        base.Awake();
        // The scene file held a balloon for each of a fielder's positions.
        WishPosition[] positions = { WishPosition.Catcher, WishPosition.First, WishPosition.Second, WishPosition.Third, WishPosition.Short, WishPosition.Left, WishPosition.Center, WishPosition.Right };
        // The array is rebuilt here in Awake, so it is already filled when Init hooks up the
        // callbacks.
        _balloons = new OrderWishPositionChoiceViewFielderBalloon[positions.Length];
        for( int i = 0; i < positions.Length; i++ ) {
            _balloons[i] = OrderWishPositionChoiceViewFielderBalloon.Create( transform, positions[i] );
        }
    }

    public override void Init() {
        base.Init();
        // コールバックを設定.
        foreach( var balloon in _balloons ) {
            // Taps reach this view only between Init and Format.
            balloon.onTapBalloon = OnTapBalloon;
        }
    }

    public override void Format() {
        // コールバックを消しておく（あれば）.
        foreach( var balloon in _balloons ) {
            balloon.onTapBalloon = null;
        }

        _currentBalloon = null;

        base.Format();
    }

    /// <summary>
    /// 風船がタップされた時.
    /// </summary>
    private void OnTapBalloon( OrderWishPositionChoiceViewFielderBalloon balloon , WishPosition position ) {
        // 飛ばしていた風船を止める.
        _currentBalloon = balloon;
        // The tapped balloon stops floating and settles in place before the choice is reported.
        _currentBalloon.PlayChoice();
        // 選択したポジションを知らせる.
        OnChoice( position );
    }

    /// <summary>
    /// 選択状態が解除されたことを風船に通知。
    /// </summary>
    public override void ResetChoice() {
        if( _currentBalloon != null ) {
            // All balloons are passed so the cancelled one can resume its float in step with a
            // balloon that is still playing.
            _currentBalloon.PlayCancel( _balloons );
            _currentBalloon = null;
        }
    }
    #endregion // [public method].

    // ======================================.
    #region [private field]; 
    // ======================================.
    [SerializeField] private OrderWishPositionChoiceViewFielderBalloon[] _balloons;
    private OrderWishPositionChoiceViewFielderBalloon _currentBalloon; // 現在ターゲットにしているもの.
    #endregion // [private field];

}
