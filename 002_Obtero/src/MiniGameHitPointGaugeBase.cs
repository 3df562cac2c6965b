/*
 * Drives a mini-game HP bar made of a main slider with a number readout, plus an optional slow
 * slider that trails behind after each change. Setup reads level, max life and remaining life from
 * the active mini-game state and seeds the gauge. To and Add then animate the shown point with
 * HOTween by tweening the currentPoint property by name, so its setter redraws the text and bar on
 * every tween step. When a point tween finishes, the caller's callback runs, and then the slow
 * slider is tweened down to the main bar's value. _realPoint keeps the unclamped target, while
 * _currentPoint holds the clamped value on screen.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models.State;
using static Obtero.Const;
using Holoville.HOTween;
using Obtero.Service;
using Obtero.Models.Data;
using Beltelio;

// ミニゲームHPゲージのベースクラス
public class MiniGameHitPointGaugeBase : BaseScript
{
    /// HPゲージ
    [SerializeField]
    protected UISlider _hpSlider;

    /// HPゲージ前景
    [SerializeField]
    protected UISprite _hpForeground;

    /// スローで減っていくゲージ
    [SerializeField]
    protected UISlider _slowSlider;

    /// HPの数値表示Image
    [SerializeField]
    protected NumberImage _pointNumber;
    
    // レベル表示
    [SerializeField]
    protected MiniGameRivalLevel _level;

    /// 現在のHP
    protected long _realPoint;

    /// ポイントTween
    private Tweener _pointTweener;

    /// 最後のTweenにかかった時間
    private float _lastTweenTime;

    /// ポイントの増減Tween完了時のデリゲートメソッド
    private OnCompleteDelegate _onPointTweenComplete;

    /// HPの最大値
    protected int _maxPoint;

    /// HPの数値表示
    protected long _currentPoint;

    /// スローゲージを使うか否か
    protected bool _isUseSlowSlider = true;

    // ミニゲームHP
    public class HitpointParam
    {
        /// <summary>
        /// Plain data holder grouping current and max HP with a name and level; the parameterless
        /// constructor leaves every field at its default.
        /// </summary>
        public int current;
        public int max;
        public string name;
        public int lv;
        public HitpointParam() { }
        public HitpointParam(int current, int max, string name, int lv)
        {
            this.current = current;
            this.max = max;
            this.name = name;
            this.lv = lv;
        }
    }

    public delegate void OnCompleteDelegate();

    /// HPの最大値を取得/設定する。
    public virtual int maxPoint
    {
        get
        {
            return _maxPoint;
        }
        set
        {
            _maxPoint = value;
        }
    }

    /// HPを取得/設定する。
    public virtual long currentPoint
    {
        get
        {
            return _currentPoint;
        }
        set
        {
            // Negative values are clamped to 0, so an overshooting tween or Add shows 0/max; e.g.
            // -200 with a max of 1000 gives the text 0/1000. UpdateGauge divides by _maxPoint, so
            // the max must be set before this.
            _currentPoint = (value < 0) ? 0 : value;
            string txt = string.Format("{0}/{1}", _currentPoint, _maxPoint);
            
            if (_pointNumber != null)
            {
                _pointNumber.SetNumberFormat(txt);
            }
            UpdateGauge();
        }
    }

    public virtual void Setup()
    {
        // Reads the active mini-game state, gathers level, max life and remaining life from the
        // state matching its type, then hands them to the overload below.
        MiniGameState miniGameState = MiniGameHelper.GetMiniGameState();
        if (miniGameState == null)
        {
            Debug.LogError("minigameState is null");
            return;
        }
        // These defaults are kept when no case matches or a branch leaves a value unset: level 1,
        // max life int.MaxValue and remaining life 0. Fishing never sets level, and Corps keeps
        // all three when it has no enemy data.
        int level = 1;
        int life = int.MaxValue;
        int remainLife = 0;
        bool isDisplayLevel = true;

        if (miniGameState != null && miniGameState.miniGame != null)
        {
            switch (miniGameState.miniGame.eventMinigameType)
            {
                case EventMinigameType.SingleRaid:
                    {
                        PracticeState state = PracticeRaidServiceGenerated.New().GetState();
                        level = state.raidInfo.userRaid.raidData.level;
                        life = state.raidInfo.userRaid.raidData.life;
                        remainLife = state.raidInfo.userRaid.remainLife;
                    }
                    break;
                case EventMinigameType.TeamMultiRaid:
                    {
                        RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
                        level = state.teamMultiRaid.multiRaid.level;
                        life = state.teamMultiRaid.multiRaid.life;
                        remainLife = state.teamMultiRaid.remainLife;
                    }
                    break;
                case EventMinigameType.Fishing:
                    {
                        FishingState state = RaidFishingServiceGenerated.New().GetState();
                        life = state.userFishingRaid.maxLife;
                        remainLife = state.userFishingRaid.remainLife;
                    }
                    break;
                case EventMinigameType.TeamShowdown:
                    {
                        TeamShowdownState state = TeamShowdownLogic.GetState();
                        // Uses the player rival when present and the NPC rival otherwise. In both
                        // cases max life comes from the level data; if that is missing, it falls
                        // back to the remaining life, so the bar starts full.
                        if (state.teamShowdownInfo.rivalData != null)
                        {
                            ShowdownOpponentData rivalData = state.teamShowdownInfo.rivalData;
                            ShowdownLevelData levelData = (rivalData).GetLevelData();
                            if (levelData != null)
                            {
                                life = levelData.life;
                            }
                            else
                            {
                                life = state.teamShowdownInfo.rivalData.remainLife;
                                Debug.LogError("level Data is null");
                            }
                            remainLife = state.teamShowdownInfo.rivalData.remainLife;
                            level = state.teamShowdownInfo.rivalData.showdownPlayerStatus.level;
                        }
                        else
                        {
                            ShowdownNpcOpponentData npcOpponentData = state.teamShowdownInfo.npcIdRivaldata;

                            ShowdownLevelData levelData = (npcOpponentData).GetLevelData();
                            if (levelData != null)
                            {
                                life = levelData.life;
                            }
                            else
                            {
                                life = state.teamShowdownInfo.npcIdRivaldata.remainLife;
                                Debug.LogError("level Data is null");
                            }
                            remainLife = state.teamShowdownInfo.npcIdRivaldata.remainLife;
                            level = state.teamShowdownInfo.npcIdRivaldata.showdownPlayerStatus.level;
                        }
                    }
                    break;
                case EventMinigameType.Corps:
                    {
                        CorpsState state = CorpsLogic.GetState();

                        TeamCorpsRaidEnemyData rivalData = state.corpsInfo.teamCorpsRaidEnemy;
                        if(rivalData != null)
                        {
                            level = state.corpsInfo.teamCorpsRaidEnemy.level;
                            life = state.corpsInfo.teamCorpsRaidEnemy.maxLife;
                            remainLife = state.corpsInfo.teamCorpsRaidEnemy.remainLife;
                        }
                    }
                    break;
                case EventMinigameType.Duel:
                    {
                        DuelState state = DuelLogic.GetState();
                        level = state.duelInfo.userRival.levelData.level;
                        life = state.duelInfo.userRival.levelData.life;
                        remainLife = state.duelInfo.userRival.remainLife;

                        if (_level != null)
                        {
                            isDisplayLevel = true;
                        }
                    }
                    break;
            }
        }

        Setup(level, life, remainLife, isDisplayLevel);
    }


    public void Setup(int raidLevel, int life, int remainLife, bool isDisplayLevel = true)
    {
        MiniGameState miniGameState = MiniGameHelper.GetMiniGameState();
        if (miniGameState == null)
        {
            Debug.LogError("minigameState is null");
            return;
        }
        // The level display is optional; when present it shows raidLevel and is hidden when
        // isDisplayLevel is false.
        if (_level != null)
        {
            _level.Setup(raidLevel);
            _level.gameObject.SetActive(isDisplayLevel);
        }
        // maxPoint is set before currentPoint because the currentPoint setter redraws by dividing
        // by the max. The slow slider is then matched to the main slider so it starts level with
        // it rather than at an older value.
        maxPoint    = life;
        currentPoint= remainLife;
        _realPoint  = remainLife;
        SetSlowGaugeValue(_hpSlider.value);
    }

    /// HPの増減Tween
    public virtual Tweener Add(long addPoint, float time = 0.4f, OnCompleteDelegate onComplete = null)
    {
        // Works from the shown currentPoint, which may be mid-tween, not from _realPoint; e.g. a
        // display of 300 with addPoint -500 targets -200, which To clamps to 0.
        long newPoint = currentPoint + addPoint;
        return To(newPoint, time, onComplete);
    }

    /// HPの増減Tween
    public virtual Tweener To(long newPoint, float time = 0.4f, OnCompleteDelegate onComplete = null)
    {
        // _realPoint keeps the unclamped target, so an overshoot below zero is kept even though
        // the display stops at 0.
        _realPoint = newPoint;
        newPoint = newPoint < 0 ? 0 : newPoint; //newPointが負の数なら0に補正
		_lastTweenTime = time;

        // Stored before the no-change check so the callback fires on both paths; a second To
        // before the first finishes replaces the earlier callback.
        _onPointTweenComplete = onComplete;
        
        // ポイントに変化が無い場合はTween無しで終了処理実行
        if (newPoint == currentPoint)
        {
            // No tween is made and null is returned, so callers must not assume a Tweener; the
            // completion work, including the slow slider update, still runs at once.
            OnPointTweenComplete();
            return null;
        }

        if (_pointTweener != null)
        {
            // Killing the running tween keeps two tweens from writing currentPoint at the same
            // time.
            _pointTweener.Kill();
        }
        
        // After a 0.1 second delay, currentPoint is driven toward newPoint over time seconds
        // through PlugLong, with OnPointTweenUpdate called each step and OnPointTweenComplete at
        // the end.
        _pointTweener = HOTween.To(this, time, new TweenParms().Delay(0.1f).Prop("currentPoint", new PlugLong(newPoint)).OnUpdate(OnPointTweenUpdate).OnComplete(OnPointTweenComplete));

        return _pointTweener;
    }

    /// Tweenを止めて完了状態にする
    public void Stop()
    {
        if (_pointTweener != null)
        {
            // Jumps the point tween to its end value and drops the reference, so a later To does
            // not try to kill it.
            _pointTweener.Complete();
            _pointTweener = null;
        }
    }

    /// HPの増減Tween変更
    protected virtual void OnPointTweenUpdate() { }

    /// HPの増減Tween完了
    protected virtual void OnPointTweenComplete()
    {
        if (_onPointTweenComplete != null)
        {
            // The callback runs before the slow slider check, so it fires even when the slow
            // slider is absent or switched off.
            _onPointTweenComplete();
        }

        // スローゲージ用の画像が無ければ何もしない
        if (_slowSlider == null || !_isUseSlowSlider)
        {
            return;
        }

        // スローが実行中ならキャンセルしてView更新
        if (HOTween.IsTweening(_slowSlider))
        {
            // A running slow tween is killed so the new one starts from wherever the slow bar
            // currently stands.
            HOTween.Kill(_slowSlider);
        }
        // At zero HP the target is forced to 0 instead of read from the main slider, because the
        // multi-layer gauge leaves _hpSlider.value unchanged at zero progress. A 0 target lets
        // OnSlowSliderTweenComplete hide the bar.
        float next = (currentPoint == 0) ? 0 : _hpSlider.value;

        _slowSlider.gameObject.SetActive(true);
        // Reuses the last point tween's duration and the same 0.1 second delay, so the slow bar
        // trails the main bar.
        HOTween.To(_slowSlider, _lastTweenTime, new TweenParms().Delay(0.1f).Prop("value", next).OnComplete(OnSlowSliderTweenComplete));
    }

    /// スローゲージのVを０にしたらUIを消す
    private void OnSlowSliderTweenComplete()
    {
        // Hides the slow bar only when it ended empty; otherwise it stays visible behind the main
        // bar.
        if (_slowSlider.value <= 0.0f)
        {
            _slowSlider.gameObject.SetActive(false);
        }
    }

    /// ゲージを現在のポイントに合わせて表示を変更する
    protected virtual void UpdateGauge()
    {
        // Fill is current divided by max, e.g. 250 of 1000 gives 0.25. A max of 0 yields 0 instead
        // of dividing by zero, and the foreground is hidden at 0 fill.
        float fillAmount = _maxPoint != 0 ? (float)_currentPoint / (float)_maxPoint : 0;
        _hpSlider.value = fillAmount;

        _hpForeground.gameObject.SetActive(fillAmount > 0);
    }

    /// スローゲージを使うかの設定
    public void UseSlowSlider(bool isUse)
    {
        _isUseSlowSlider = isUse;

        // Turning the slow slider off also hides it at once; turning it on shows nothing until the
        // next SetSlowGaugeValue or tween completion.
        if (!_isUseSlowSlider && _slowSlider != null)
        {
            _slowSlider.gameObject.SetActive(false);
        }
    }

    // 外部向け
    public void SetSlowGaugeValue(float value)
    {
        if (_isUseSlowSlider)
        {
            if (_slowSlider != null)
            {
                // Values of 0 or below hide the slow bar rather than setting it, so an empty bar
                // is never left visible.
                if ( 0 < value)
                {
                    _slowSlider.gameObject.SetActive(true);
                    _slowSlider.value = value;
                }
                else
                {
                    _slowSlider.gameObject.SetActive(false);
                }
            }
        }

    }
}
