/*
 * Shows the team fever gauge and its level icon, and at the max level swaps them for the max
 * display objects and a countdown. UpdateData must run before FeverMax, which does nothing except
 * store the callback while _data is null. When the countdown ends, OnExpire puts back the empty
 * gauge with the level 1 icon and calls the stored callback. Init subscribes OnExpire to the
 * viewer and Format unsubscribes it.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models.Data;

public class TeamEventFeverGaugeUI : BaseScript
{
    [SerializeField]
    private RemainingTimeViewer _teamEventFeverMax;
    [SerializeField]
    private GameObject[] _teamEventFeverMaxDisplayObjects;
    [SerializeField]
    private GameObject _feverGaugeRoot;
    [SerializeField]
    private UISlider _teamEventFeverGauge;
    [SerializeField]
    private UISprite _teamEventFeverIcon;

    private TeamEventFeverPointDetailData _data;
    private RemainingTimeViewer.OnExpire _onExpireTimeViewer = null;
    private string _spriteNamePrefix = "boss_alert_number_";

    public override void Awake()
    {
        base.Awake();

        _teamEventFeverMax.gameObject.SetActive(false);
    }

    public override void Init()
    {
        _teamEventFeverMax.onExpire += OnExpire;

        base.Init();
    }

    public override void Format()
    {
        _teamEventFeverMax.onExpire -= OnExpire;

        base.Format();
    }

    public void UpdateData(TeamEventFeverPointDetailData data)
    {
        _data = data;

        _teamEventFeverGauge.value = _data.percent;

        // The sprite name is the prefix plus the lower-cased level name, so Level1 gives
        // "boss_alert_number_level1".
        _teamEventFeverIcon.spriteName = _spriteNamePrefix + _data.level.ToString().ToLower();
        _teamEventFeverIcon.MakePixelPerfect();
    }

    public void FeverMax(RemainingTimeViewer.OnExpire onExpireTimeViewer)
    {
        _onExpireTimeViewer = onExpireTimeViewer;

        if(_data != null)
        {
            bool isMax = (_data.level == TeamEventFeverPointDetailData.Level.LevelMax);

            _feverGaugeRoot.gameObject.SetActive(!isMax);
            foreach(GameObject displayObject in _teamEventFeverMaxDisplayObjects)
            {
                displayObject.SetActive(isMax);
            }

            // The countdown is started only when the viewer is inactive, so repeated FeverMax
            // calls at max level do not restart the timer.
            if(isMax && !_teamEventFeverMax.gameObject.activeSelf)
            {
                _teamEventFeverMax.gameObject.SetActive(true);
                _teamEventFeverMax.Setup(_data.expiredAt);
            }
        }
    }

    /// <summary>
    /// Runs from the viewer's onExpire subscription added in Init.
    /// </summary>
    public void OnExpire()
    {
        foreach(GameObject feverMaxObject in _teamEventFeverMaxDisplayObjects)
        {
            feverMaxObject.SetActive(false);
        }

        _teamEventFeverMax.gameObject.SetActive(false);
        _feverGaugeRoot.gameObject.SetActive(true);

        _teamEventFeverGauge.value = 0;

        _teamEventFeverIcon.spriteName = _spriteNamePrefix + TeamEventFeverPointDetailData.Level.Level1.ToString().ToLower();
        _teamEventFeverIcon.MakePixelPerfect();

        if(_onExpireTimeViewer != null)
        {
            _onExpireTimeViewer();
        }
    }
}
