/*
 * Runs the beginner login bonus board, which moves through three panels: the day list, today's
 * item detail and the day-7 notice. Setup fills each panel from the user's login data and parks
 * the board at a fixed offset, so it must run before Show or UpdatePanel. Show starts a coroutine
 * that reveals the list, waits, plays the board animation and then stamps today's slot.
 * UpdatePanel moves to the next panel by fading the current one out and showing the next one in
 * the fade's completion callback, so the two never overlap.
 */
using System.Collections;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

using Obtero.Models.Data;

public class BeginnerLoginBonusBoard : BaseScript
{
    [SerializeField]
    BeginnerLoginBonusList _bonusList;
    [SerializeField]
    BeginnerLoginBonusDetail _bonusDetail;
    [SerializeField]
    BeginnerLoginBonusNotice _bonusNotice;
    [SerializeField]
    MotionObject _motionObj;
    [SerializeField]
    Animation _boardAnim;
    [SerializeField]
    GameObject _titleObj;
    [SerializeField, Range(0f, 1f)]
    float _show_board_duration_time = 0.4f;

    public delegate void OnComplete();

    public void Setup(UserLoginLargeData userLoginData, bool isFinalDay)
    {
        // Each Setup call resets the board to y 1860, so a replay starts from the same place.
        transform.localPosition = new Vector3(0f, 1860f, 0f);

        _bonusList.Setup(userLoginData);
        _bonusDetail.Setup(userLoginData.GetTodayBonus(), isFinalDay);
        // The notice always gets the bonus for day 7, whatever today's day is.
        _bonusNotice.Setup(userLoginData.GetLoginBonus(7));
        _titleObj.SetActive(!isFinalDay);
    }

    public void Show(OnComplete onComplete = null)
    {
        StartCoroutine(CoPlayAnimation(onComplete));
    }

    IEnumerator CoPlayAnimation(OnComplete onComplete = null)
    {
        _bonusList.gameObject.SetActive(true);

        yield return new WaitForSeconds(_show_board_duration_time);

        _boardAnim.Play();

        // The do-while yields one frame before it first checks isPlaying, then polls every frame,
        // so the stamp waits for the whole board animation.
        do
        {
            yield return null;
        } while (_boardAnim.isPlaying);

        _bonusList.PlayStampAnimation();

        if (onComplete != null)
            onComplete();
    }

    public void UpdatePanel(BeginnerLoginBonusScene.PanelState panelState)
    {
        // Any state not listed leaves the panels unchanged. FinalDayThird does the same as
        // NormalDaySecond, and NormalDayThird shakes the board once the notice has finished
        // showing.
        switch (panelState)
        {
            case BeginnerLoginBonusScene.PanelState.NormalDaySecond:
                _bonusList.FadeOut(() => 
                {
                    _bonusDetail.Show();
                });
                break;
            case BeginnerLoginBonusScene.PanelState.NormalDayThird:
                _bonusDetail.FadeOut(() =>
                {
                    _bonusNotice.Show(ShakeBoard);
                });
                break;
            case BeginnerLoginBonusScene.PanelState.FinalDayThird:
                _bonusList.FadeOut(() => 
                {
                    _bonusDetail.Show();
                });
                break;
        }
    }

    void ShakeBoard()
    {
        // Uses the same argument layout as the list items' shake, a strength of 10 and a time of
        // 0.1.
        _motionObj.Shake(10f, null, 0.1f);
    }
}
