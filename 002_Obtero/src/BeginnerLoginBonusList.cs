/*
 * Manages the seven-day slot grid and the stamp that marks today's slot. Awake tops the list up
 * with instances of a Resources prefab until there are seven slots. Setup fills the slots from the
 * login data and places the hidden stamp over today's slot. PlayStampAnimation then reveals the
 * stamp and shakes that slot once it finishes. FadeOut fades the panel, deactivates it and then
 * calls its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;

using Obtero.Models.Data;

public class BeginnerLoginBonusList : BaseScript
{
    const float FADE_OUT_DURATION_TIME = 0.2f;
    const int BONUS_DAY_COUNT = 7;

    [SerializeField]
    UIPanel _uiPanel;
    [SerializeField]
    BeginnerLoginBonusStamp _stamp;
    [SerializeField]
    List<BeginnerLoginBonusListItem> _bonusList = new List<BeginnerLoginBonusListItem>(BONUS_DAY_COUNT);
    /// <summary>
    /// Zero-based index of today's slot: a login day count of 3 gives index 2.
    /// </summary>
    int _loginDaysIndex = 0;

    public delegate void OnComplete();

    public override void Awake()
    {
        base.Awake();
        // The scene file filled the grid with a slot for each day.
        while (_bonusList.Count < BONUS_DAY_COUNT) _bonusList.Add(Instantiate(Resources.Load<BeginnerLoginBonusListItem>("BeginnerLoginBonusListItem"), transform));
    }

    public void Setup(UserLoginLargeData userLoginData)
    {
        List<LoginBonusLargeData> loginBonusDataList = userLoginData.GetLoginBonusList();
        // Fills up to the smaller of the data count and seven; slots beyond the data keep whatever
        // they held before.
        for(int i = 0; i < loginBonusDataList.Count && i < BONUS_DAY_COUNT; i++)
            _bonusList[i].Setup(loginBonusDataList[i], userLoginData.loginDaysCount);

        // loginDaysCount must be from 1 to 7 for this index to address a slot here and in
        // PlayStampAnimation.
        _loginDaysIndex = userLoginData.loginDaysCount - 1;

        _stamp.gameObject.SetActive(false);
        _stamp.gameObject.transform.localPosition = _bonusList[_loginDaysIndex].transform.localPosition;
    }

    public void PlayStampAnimation()
    {
        _stamp.gameObject.SetActive(true);

        // The slot's ShakeIcon is passed as the callback of the stamp's Show, so the shake follows
        // the stamp.
        _stamp.Show(_bonusList[_loginDaysIndex].ShakeIcon);
    }

    public void FadeOut(OnComplete onComplete = null)
    {
        HOTween.To(_uiPanel, FADE_OUT_DURATION_TIME, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear).OnComplete(() => 
        {
            gameObject.SetActive(false);
            if (onComplete != null)
                onComplete();
        }));
    }
}
