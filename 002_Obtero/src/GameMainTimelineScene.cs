/*
 * Runs the timeline scene and, on start, can swap the default wave background for one chosen by
 * weather. The swap happens only when the in-session game-check-time data exists and is flagged
 * `isInterleagueShowcase`. The weather is `None` unless the `Enable_Revive_Weather` game function
 * is on. `ShowWeatherBG` loads the prefab from an asset bundle and, when the load finishes, clones
 * it under `_waveBgRoot`. A null result makes it fall back to `_defaultWaveBg` instead. The
 * Android back button is forwarded to `_dtRoot` when one is assigned.
 */
using DG.Tweening;
using Beltelio;
using Beltelio.Util;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Service;
using UnityEngine;

public class GameMainTimelineScene : SceneRoot
{
    [SerializeField]
    private GameDTRoot _dtRoot;
    public GameDTRoot dtRoot { get { return _dtRoot; } }

    [SerializeField]
    private UIRoot _uiRoot;
    public UIRoot uiRoot { get { return _uiRoot; } }

    [SerializeField]
    private Transform _waveBgRoot;

    [SerializeField]
    private GameObject _defaultWaveBg;

    private GameObject _waveBg;

    public override void StartScene()
    {
        base.StartScene();

        var data = GameServiceGenerated.New().GetState().GetInSessionGameCheckTime();
        // `base.StartScene` has already run, so returning early leaves the scene working normally,
        // just with whatever default background the scene file shows.
        if (data == null || !data.isInterleagueShowcase)
        {
            return;
        }

        var weather = WeatherAttribute.None;
        // With the feature off, `weather` stays `None`, so the `None` variant of the background
        // asset is requested.
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            weather = GameServiceGenerated.New().GetSelectedGameDetail().data.weatherAttribute;
        }

        ShowWeatherBG(weather);
    }

    public override void OnAndroidBackButton()
    {
        if (_dtRoot != null)
        {
            _dtRoot.OnBackButtonClick();
        }
    }

    private delegate void OnShowWeatherBgComplete();
    /// <summary>
    /// The load is asynchronous. Everything in the `ContinueWith` callback runs after `StartScene`
    /// has returned, and `onComplete`, when given, runs after either branch.
    /// </summary>
    private void ShowWeatherBG(WeatherAttribute weather, OnShowWeatherBgComplete onComplete = null)
    {
        var assetInfo = AssetInfo.GetGameMainWaveBg(weather);
        this.GetContext().BeginLoad<GameObject>(assetInfo.AssetBundleName, assetInfo.AssetName)
            .ContinueWith(op => {
                // Destroying the previous clone first means repeated calls replace the background
                // rather than stack copies under `_waveBgRoot`.
                if (_waveBg != null)
                {
                    Destroy(_waveBg);
                }

                GameObject waveBgPrefab = op.Result;
                if (waveBgPrefab != null)
                {
                    // The default background is hidden only when a prefab actually arrived. A null
                    // result in the else branch re-enables it, so one of the two is visible either
                    // way.
                    _defaultWaveBg.SetActive(false);
                    _waveBg = waveBgPrefab.CloneGameObject(_waveBgRoot);
                    // Resetting the local position and scale makes the clone sit exactly at the
                    // origin of `_waveBgRoot`, whatever transform the prefab carried.
                    _waveBg.transform.localPosition = Vector3.zero;
                    _waveBg.transform.localScale = Vector3.one;
                    // These three passes run over the clone's children only after it has been
                    // parented and placed.
                    UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_waveBg.gameObject);
                    ComponentSetupper.FindAndAddComponentInChildren(_waveBg.gameObject);
                    ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_waveBg.gameObject);
                }
                else
                {
                    _defaultWaveBg.SetActive(true);
                }

                if (onComplete != null)
                {
                    onComplete();
                }
            });
    }
}
