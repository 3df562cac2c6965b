using Beltelio.Scene;
using Obtero.Models.Data;

/// <summary>
/// ゲームで利用するアニメーションの基底となるスクリプト
/// </summary>
public class BaseGameAnimation : BaseScript
{

    /// <summary>
    /// アニメーションのセットアップメソッド
    /// </summary>
    /// <param name="args">Setup to target.callback.soundId</param>
    public virtual void SetUp(params object[] args)
    {
    }

    /// <summary>
    /// アニメーションの初期化メソッド
    /// </summary>
    /// <param name="args">Start to target.callback.soundId</param>
    public virtual void Play(params object[] args)
    {
    }

    /// <summary>
    /// アニメーション終了時のコールバック付き初期化メソッド
    /// </summary>
    /// <param name="callback">アニメーション終了時のコールバック</param>
    /// <param name="args">Start to target.callback.soundId</param>
    public virtual void Play(OnBaseGameAnimationComplete callback, params object[] args)
    {

    }

    /// <summary>
    /// アバター情報を参照してセットアップする
    /// </summary>
    /// <param name="avatar"></param>
    public virtual void SetUpAvatar(AvatarData avatar)
    {

    }

    /// <summary>
    /// アニメーション終了時のコールバック
    /// </summary>
    public delegate void OnBaseGameAnimationComplete();
}
