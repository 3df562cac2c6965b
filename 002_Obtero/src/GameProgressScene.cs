/*
 * Shows a paged view of a game's progress, one phase at a time. `InitWithParam` turns the
 * requested inning into a phase with `GameState.GetPhase`. It shows that phase if it is reachable.
 * The previous and next buttons then step `_currentPhase` by one. A phase counts as reachable when
 * the selected game's scorebook returns a non-null list for the batting-first half of the phase's
 * first inning. After each move, that same test enables or disables the two buttons. Closing
 * destroys the scene first and then invokes the close callback, at most once.
 */
using DG.Tweening;
using Beltelio;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class GameProgressScene : SceneRoot
{
    /// <summary>
    /// Carries the inning type, the inning number and an optional close callback. The setters are
    /// protected, so outside code sets them only through the constructor.
    /// </summary>
    public class Param
    {
        public Obtero.Const.GameInningType type { get; protected set; }
        public int inning { get; protected set; }
        public System.Action onClose { get; protected set; }

        public Param(Obtero.Const.GameInningType type, int inning, System.Action onClose = null)
        {
            this.type = type;
            this.inning = inning;
            this.onClose = onClose;
        }
    }

    [SerializeField]
    private Button _prevButton;
    [SerializeField]
    private Button _nextButton;
    [SerializeField]
    private ProgressList _progressList;

    [SerializeField]
    private UISprite[] _phaseFrames;

    private Param _param;
    private System.Action _onCloseAction;
    private int _currentPhase;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: previous, next and close
        WireTaps(new GameObject[] { _prevButton.gameObject, _nextButton.gameObject }, new string[] { "OnClickPrev", "OnClickNext" });
        WireTaps("OnClickClose");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A parameter of any other type leaves `_param` null. Nothing is then shown, and
        // `OnClickClose` does nothing because `_onCloseAction` stays null.
        _param = sceneParam as Param;
        if (_param != null)
        {
            // If the inning's phase has no scorebook data, the list is not refreshed and
            // `_currentPhase` keeps its default of 0.
            OnClickScore(_param.type, _param.inning);
            // A missing callback is replaced by a no-op. That keeps `_onCloseAction` non-null, so
            // the close button still destroys the scene.
            _onCloseAction = _param.onClose ?? (() => { });
        }
    }

    public void OnClickScore(GameInningType type, int inning)
    {
        var phase = GameState.GetPhase(inning);
        if (CanChangePhase(phase))
        {
            UpdateProgressList(phase);
        }
    }

    /// <summary>
    /// The button states are recomputed on every update. For example, moving to phase 3 when phase
    /// 4 has no data disables Next right away.
    /// </summary>
    public void UpdateProgressList(int phase)
    {
        _progressList.RefreshList(phase);
        _currentPhase = phase;

        _prevButton.IsEnabled = CanChangePhase(_currentPhase - 1);
        _nextButton.IsEnabled = CanChangePhase(_currentPhase + 1);

        // `_phaseFrames` is 0-based while phases are matched as `i + 1`. Phase 2 lights frame
        // index 1 and hides the rest. A phase outside 1 through `_phaseFrames.Length` lights none.
        for (int i = 0; i < _phaseFrames.Length; ++i)
        {
            _phaseFrames[i].gameObject.SetActive(i + 1 == phase);
        }
    }

    /// <summary>
    /// Only a null list makes a phase unreachable; an empty list still counts as reachable. The
    /// game detail is fetched again on each call.
    /// </summary>
    private bool CanChangePhase(int phase)
    {
        var gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
        int phaseFirstInning = GameState.GetPhaseStartInning(phase);
        var list = gameDetail.GetScorebookDataList(GameInningType.BattingFirst, phaseFirstInning);
        return list != null;
    }

    public void OnClickPrev()
    {
        // The check is repeated here rather than trusting the button state, so a call made while
        // the button is disabled still cannot move to a phase without data.
        if (CanChangePhase(_currentPhase - 1))
        {
            UpdateProgressList(_currentPhase - 1);
        }
    }

    public void OnClickNext()
    {
        if (CanChangePhase(_currentPhase + 1))
        {
            UpdateProgressList(_currentPhase + 1);
        }
    }

    /// <summary>
    /// Clearing the action after the first call makes later taps do nothing. The scene is destroyed
    /// before the callback runs.
    /// </summary>
    public void OnClickClose()
    {
        if (_onCloseAction != null)
        {
            SceneManager.Instance.DestroyScene(typeof(GameProgressScene));
            _onCloseAction();
            _onCloseAction = null;
        }
    }
}
