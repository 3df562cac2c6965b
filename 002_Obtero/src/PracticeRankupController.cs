/*
 * Plays a player rank-up screen and shows an OK button partway through it. Setup passes the before
 * and after player data to the rank-up animation, and Play then activates the objects, stores the
 * completion callback and starts a coroutine. The coroutine starts the animation and jingle, then
 * pops up the OK button after _buttonDelay seconds. The button stays unpressable until the
 * animation reports completion, which also runs the stored callback once. Hide deactivates
 * everything.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Holoville.HOTween;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// Controll rankup animaton
/// </summary>
public class PracticeRankupController : MonoBehaviour
{
    [SerializeField]
    private RankUpAnimation _rankupAnimation;
    [SerializeField]
    private Button _okButton;
    [SerializeField]
    private PopObject _okButtonPop;
    [SerializeField]
    private float _buttonDelay = 0.1f;

    /// <summary>
    /// Set by Play and cleared after its first call, so a second completion report does not invoke
    /// it again.
    /// </summary>
    private BaseGameAnimation.OnBaseGameAnimationComplete _onRankupComplete;

    void Awake()
    {
        // The prefab's OK button carried the pop that shows it.
        _okButtonPop = _okButton.gameObject.AddComponent<PopObject>();
    }


    public void Hide()
    {
        gameObject.SetActive(false);
        _okButton.gameObject.SetActive(false);
        _rankupAnimation.gameObject.SetActive(false);
    }

    public void Setup(PlayerLargeData beforePlayer, PlayerLargeData afterPlayer, PlayerAvatarAnimation playerAvatarAnimation)
    {
        _rankupAnimation.Setup(beforePlayer, afterPlayer, playerAvatarAnimation);
    }

    public void Play(BaseGameAnimation.OnBaseGameAnimationComplete onComplete, params object[] infos)
    {
        Debug.Log("Play Rankup");
        _onRankupComplete = onComplete;
        // The button is popped up before the animation ends, so it is disabled here and only
        // enabled in OnRankupAnimationComplete.
        _okButton.IsEnabled = false;

        gameObject.SetActive(true);
        _rankupAnimation.gameObject.SetActive(true);
        StartCoroutine(CoPlayAnimation(infos));
    }

    private IEnumerator CoPlayAnimation(params object[] infos)
    {
        // Defers the animation start to the end of the frame in which Play activated the objects.
        yield return new WaitForEndOfFrame();

        _rankupAnimation.Play(OnRankupAnimationComplete, infos);
        Singleton<SoundManager>.Instance.PlayJIN(JinId.PlayerRankUp);

        // NOTE: アニメーションの完了を待たずにボタンを表示する
        yield return new WaitForSeconds(_buttonDelay);
        _okButtonPop.PopUp();
    }

    private void OnRankupAnimationComplete()
    {
        if (_onRankupComplete != null)
        {
            _onRankupComplete();
            _onRankupComplete = null;
        }
        // Runs even without a callback, so the button always becomes pressable once the animation
        // finishes.
        _okButton.IsEnabled = true;
    }
}
