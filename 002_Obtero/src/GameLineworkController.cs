/*
 * Shows the ball trail for a pitch or a batted ball by playing named clips on one Animation
 * component, plus a hit effect with its sound. Play, PlayDoublePlay and PlayStealThrow start
 * coroutines that show the ball, play a clip named from their arguments and wait for it to end.
 * ShowPitcherLine adds a curve trail and plays a pitching clip without waiting. Hide stops all of
 * these, removes the trails and puts the ball back at the pitcher position.
 */
using UnityEngine;
using System.Collections;
using static Obtero.Const;
using Obtero.Models.Data;

public class GameLineworkController : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    GameObject _ball;
    
    [SerializeField]
    UISprite _ballSprite;
    
    /// <summary>
    /// ポインター軌跡
    /// </summary>
    [SerializeField]
    GameObject _curveTrail;

    /// <summary>
    /// 軌跡用マテリアル
    /// </summary>
    [SerializeField]
    Material _lineMaterial;
    
    /// <summary>
    /// 打球作成アニメーション
    /// </summary>
    [SerializeField]
    Animation _trailLinework;
    
    //ヒットエフェクトルート
    [SerializeField]
    GameObject _hitEffectRoot;
    
    /// <summary>
    /// ヒットエフェクト
    /// </summary>
    [SerializeField]
    BattingEffect _hitEffect;
    
    /// <summary>
    /// ヒットエフェクトSE
    /// </summary>
    [SerializeField]
    GameObject _hitSound;
    #endregion
    #region Const
    /// <summary>
    /// Used as the trail's end colour; its alpha of zero makes the trail fade out towards its tail.
    /// </summary>
    static readonly Color _trailColor = new Color(255f,255f,255f,0f);
    /// <summary>
    /// Local position that the ball returns to in Hide.
    /// </summary>
    static readonly Vector3 _ballPitcherPosition = new Vector3(130, 180, 0f);
    #endregion

    public UISprite ballSprite { get{ return _ballSprite;}}

    /// <summary>
    /// True while any clip on the shared Animation runs, so it also reports pitching, double-play
    /// and steal clips.
    /// </summary>
    public bool isPlayingLinework()
    {
        return _trailLinework.isPlaying;
    }

    #region MonoBehaviour
    /// <summary>
    /// The effect, sound and trail start hidden; the play methods switch them on again.
    /// </summary>
    void Start()
    {
        _hitEffect.gameObject.SetActive(false);
        _hitSound.SetActive(false);
        _trailLinework.gameObject.SetActive(false);
    }
    #endregion

    #region Play
    public Coroutine Play(ScoreBookResult result, int lineworkCourse, Color color)
    {
        return StartCoroutine(CoPlayLinework(result, lineworkCourse, color));
    }

    IEnumerator CoPlayLinework(ScoreBookResult result, int lineworkCourse, Color color)
    {
        // Waits one frame before showing anything.
        yield return 0;

        //ボール表示
        ballSprite.gameObject.SetActive(true);
        
        //アニメーションセットアップ
        _trailLinework.gameObject.SetActive(true);
        _trailLinework.Play("linework_" + ScorebookData.GetLineName(result, lineworkCourse));

        // One frame passes before isPlaying is polled; the loop then waits until the clip has
        // ended.
        yield return 0;
        
        while(_trailLinework.isPlaying)
        {
            yield return 0;
        }
        //ボールいらないもの
        if (result != ScoreBookResult.Hit_single
        && result != ScoreBookResult.Hit_double
        && result != ScoreBookResult.Hit_triple)
        {
            // Only singles, doubles and triples keep the ball visible once the clip ends; every
            // other result hides it.
            ballSprite.gameObject.SetActive(false);
        }
        //ボールいるもの
        else
        {
            ballSprite.gameObject.SetActive(true);
        }

    }
    #endregion

    #region PlayDoublePlay
    /// <summary>
    /// ダブルプレー 
    /// </summary>
    /// <returns>The double play.</returns>
    /// <param name="toBase">To base.</param>
    /// <param name="fromDefender">From defender.</param>
    public Coroutine PlayDoublePlay(int toBase, int fromDefender)
    {
        return StartCoroutine(CoDoublePlayLinework(toBase, fromDefender));
    }
    
    IEnumerator CoDoublePlayLinework(int toBase, int fromDefender)
    {
        yield return 0;
        
        //ボール表示
        ballSprite.gameObject.SetActive(true);
        
        //アニメーションセットアップ
        _trailLinework.gameObject.SetActive(true);
        // The target base fills the first slot; for example, toBase 2 and fromDefender 6 give
        // linework_doubleplay_base_2_6, the same naming pattern GameDefenderMoveController uses
        // for its double-play keys.
        _trailLinework.Play(string.Format("linework_doubleplay_base_{0}_{1}",toBase, fromDefender));
        
        yield return 0;
        
        while(_trailLinework.isPlaying)
        {
            yield return 0;
        }
        //ボールいらないもの
        ballSprite.gameObject.SetActive(false);
    }
    #endregion
    
    #region PlayStealThrow
    /// <summary>
    /// 盗塁送球 
    /// </summary>
    /// <returns>The steal throw.</returns>
    /// <param name="toBase">To base.</param>
    public Coroutine PlayStealThrow(int toBase)
    {
        return StartCoroutine(CoPlayStealThrow(toBase));
    }
    
    IEnumerator CoPlayStealThrow(int toBase)
    {
        yield return 0;
        
        //ボール表示
        ballSprite.gameObject.SetActive(true);
        
        //アニメーションセットアップ
        _trailLinework.gameObject.SetActive(true);
        // The clip name is linework_steal_throw_base_ followed by toBase; the ball is hidden once
        // the clip ends.
        _trailLinework.Play(string.Format("linework_steal_throw_base_{0}", toBase));
        
        yield return 0;
        
        while(_trailLinework.isPlaying)
        {
            yield return 0;
        }
        //ボールいらないもの
        ballSprite.gameObject.SetActive(false);
    }
    #endregion


    #region Error
    public void Error()
    {

    }
    #endregion

    #region HitEffect
    /// <summary>
    /// Plaies the hit effect.
    /// </summary>
    /// <param name="callback">Callback.</param>
    /// <param name="scale">Scale.</param>
    public void PlayHitEffect(BaseGameAnimation.OnBaseGameAnimationComplete callback, Vector3 scale)
    {
        //打球速度によって再生速度を変える処理
        _hitEffectRoot.transform.localScale = scale;
        // The sound object is switched on together with the effect, and HideHitEffect or Hide
        // turns both off; the callback is passed to the effect's Play.
        _hitSound.SetActive(true);
        _hitEffect.gameObject.SetActive(true);
        _hitEffect.Play(callback);
    }

    public void HideHitEffect()
    {
        _hitEffect.gameObject.SetActive(false);

        _hitSound.SetActive(false);
    }
    #endregion

    #region PitcherLine
    /// <summary>
    /// ピッチャー線再生
    /// </summary>
    /// <param name="isStrike"></param>
    public void ShowPitcherLine(bool isStrike)
    {
        ballSprite.gameObject.SetActive(true);
        _trailLinework.gameObject.SetActive(true);

        // A new CurveTrail is added on every call, and Hide destroys all of them, so repeated
        // pitches without Hide stack trails on the same object.
        var trail = _curveTrail.AddComponent<CurveTrail>();
        trail.DetailLevel = 5;
        trail.MinVertexDistance = 0;
        trail.StartColor = Color.white;
        trail.EndColor = _trailColor;
        trail.StartWidth = 0.02f;
        trail.EndWidth = 0.01f;
        trail.LifeTime = 0.2f;
        trail.LineMaterial = _lineMaterial;


        // The strike flag only selects which pitching clip plays; the method returns at once, so
        // callers poll isPitcherLinePlaying.
        if (isStrike)
        {
            _trailLinework.Play("linework_pitching_strike");
        }
        else
        {
            _trailLinework.Play("linework_pitching");
        }
    }

    /// <summary>
    /// ピッチャー線が再生中か
    /// </summary>
    /// <returns></returns>
    public bool isPitcherLinePlaying()
    {
        return _trailLinework.isPlaying;
    }

    /// <summary>
    /// ピッチャー線非表示
    /// </summary>
    public void HidePitcherLine()
    {
        // Only the ball is hidden; the trail object and any CurveTrail stay until Hide.
        ballSprite.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// サウンド再生
    /// </summary>
    public void PlaySound()
    {
        SoundManager.Instance.PlaySE(SeId.GamePitcherStrike, 0);
    }

    /// <summary>
    /// 打席終了時にイベントコールされるので、ここに落としたボールの向きを戻そう
    /// </summary>
    public void Hide()
    {
        // Stopping coroutines first keeps a pending play coroutine from switching the ball or
        // trail back on after this cleanup.
        StopAllCoroutines();
        _trailLinework.Stop();
        
        // All CurveTrail components and any LineRenderer on the trail object are destroyed; Unity
        // defers Destroy to the end of the frame.
        var line = _curveTrail.GetComponent<LineRenderer>();
        foreach (var trail in _curveTrail.GetComponents<CurveTrail>())
        {
            Destroy(trail);
        }

        if (line != null)
        {
            Destroy(line);
        }

        _ball.transform.localPosition = _ballPitcherPosition;
        _trailLinework.gameObject.SetActive(false);
        _hitEffect.gameObject.SetActive(false);

        _hitSound.gameObject.SetActive(false);
    }
}
