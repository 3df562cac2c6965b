/*
 * Plays a stamp animation. When the animation reaches its shake event, it plays the login bonus
 * sound effect and runs the callback given to the latest Show call.
 */
using UnityEngine;
using Beltelio.Scene;
using Beltelio.Util;

/// <summary>
/// BeginerLoginBonus用のスタンプを制御.
/// </summary>
public class BeginnerLoginBonusStamp : BaseScript
{
    /// <summary>
    /// アイコンがゆらゆらした時のコールバック.
    /// </summary>
    public delegate void OnShakeIcon();

    #region インスペクタ変数

    /// <summary>
    /// アニメーション
    /// </summary>
    [SerializeField]
    private Animation _stampAnim = null;

    #endregion

    #region プライベート変数

    /// <summary>
    /// アイコンがゆらゆらした時のコールバック.
    /// </summary>
    private OnShakeIcon _onShakeIcon = null;

    #endregion

    #region プライベート関数

    #region public関数
    /// <summary>
    /// アイコンを表示する.
    /// </summary>
    /// <param name="onShakeIcon">コールバック.</param>
    public void Show(OnShakeIcon onShakeIcon = null)
    {
        // Replaces any earlier callback, and passing nothing leaves only the sound on the shake
        // event. With no animation assigned nothing plays, so the event is not triggered from
        // here.
        _onShakeIcon = onShakeIcon;

        if (_stampAnim != null)
        {
            _stampAnim.Play();
        }
    }
    #endregion

    #endregion

    #region アニメーションイベント関数

    /// <summary>
    /// アイコンがゆれた時の関数
    /// </summary>
    public void ShakeIcon()
    {
        SoundManager.Instance.PlaySE(SeId.LoginBonus);
        if (_onShakeIcon != null)
        {
            _onShakeIcon();
        }
    }

    #endregion
}
