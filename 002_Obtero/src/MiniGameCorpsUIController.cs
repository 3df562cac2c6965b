/*
 * Runs the HP gauge display for corps raid battles on top of the shared event UI base. Setup
 * clones a normal and a boss gauge, each only once, and picks one of them as the single active
 * gauge for the current enemy. It also clones the bonus balloon under its anchor. The score and
 * combo coroutines fly their numbers to that gauge and then lower its HP. ShowPlayUI and
 * HidePlayUI toggle only the chosen gauge.
 */
using Beltelio;
using Beltelio.Util;
using UnityEngine;
using System.Collections;
using Obtero.Models.State;

public class MiniGameCorpsUIController : MiniGameEventUIControllerBase
{
    [SerializeField]
    private MiniGameBonusBalloon _bonusBalloonPrefab;
    /// <summary>
    /// The cloned balloon is exposed through bonusBalloonH, for use with the common controller's
    /// SetBonusBalloon.
    /// </summary>
    private MiniGameBonusBalloon _bonusBalloonH;

    // 通常時のHPプレファブ
    [SerializeField]
    private MiniGameCorpsHitPointGauge _normalHpPrefab;
    // ラスボス戦ルールの場合のHPプレファブ
    [SerializeField]
    private MiniGameCorpsHitPointGauge _bossHpPrefab;
    // アイテムエフェクトバルーン位置合わせ用アンカー
    [SerializeField]
    private Transform _balloonRoot;

    // インスタンス化したオブジェクトキャッシュ用
    private MiniGameCorpsHitPointGauge _normalHitPointGauge;
    /// <summary>
    /// Both gauges are cloned once and reused across Setup calls. _hitPointGauge points at one of
    /// them.
    /// </summary>
    private MiniGameCorpsHitPointGauge _bossHitPointGauge;
    // 実態 通常とボス戦どちらも、このオブジェクトを参照する
    private MiniGameCorpsHitPointGauge _hitPointGauge;

    public MiniGameBonusBalloon bonusBalloonH { get { return _bonusBalloonH; } }

    /// <summary>
    /// On repeated Setup calls the cached clones are kept, and only their local positions are
    /// resynced from the prefabs.
    /// </summary>
    public override void Setup()
    {
        if (_normalHitPointGauge == null)
        {
            _normalHitPointGauge = _normalHpPrefab.CloneGameObject(this.transform);
        }
        else
        {
            // キャッシュがいるなら位置だけ同期させる
            _normalHitPointGauge.transform.localPosition = _normalHpPrefab.transform.localPosition;
        }

        if (_bossHitPointGauge == null)
        {
            _bossHitPointGauge = _bossHpPrefab.CloneGameObject(this.transform);
        }
        else
        {
            // キャッシュがいるなら位置だけ同期させる
            _bossHitPointGauge.transform.localPosition = _bossHpPrefab.transform.localPosition;
        }

        // 共通のHP クラスを一つだけ使う
        CorpsState state = CorpsLogic.GetState();
        _hitPointGauge = _normalHitPointGauge;
        // The boss gauge is chosen only when a raid enemy exists and reports IsBoss. A missing
        // enemy falls back to the normal gauge.
        if (state.corpsInfo.teamCorpsRaidEnemy != null && state.corpsInfo.teamCorpsRaidEnemy.IsBoss())
        {
            _hitPointGauge = _bossHitPointGauge;
        }

        // Both gauges start hidden, so the one that is not chosen never shows. The chosen one
        // appears later through ShowPlayUI.
        _normalHitPointGauge.gameObject.SetActive(false);
        _bossHitPointGauge.gameObject.SetActive(false);
        _hitPointGauge.gameObject.SetActive(false);

        // 各個体で、初期化してあげる
        _hitPointGauge.Setup();

        if (_bonusBalloonH == null)
        {
            _bonusBalloonH = _bonusBalloonPrefab.CloneGameObject(_balloonRoot);
        }
        else
        {
            _bonusBalloonH.transform.localPosition = _bonusBalloonPrefab.transform.localPosition;
        }
    }

    public override IEnumerator CoShootScoreNumber()
    {
        yield return StartCoroutine(
            score.CoShootScoreNumber(
                _hitPointGauge.transform.position,
                0.3f, Holoville.HOTween.EaseType.EaseInCubic));
        // Once the score number reaches the gauge, the score and combo points are taken off
        // together over 0.4 seconds. For example, a score of 500 plus a combo of 120 calls
        // Add(-620). The score and combo fields from the base must be assigned before this runs.
        _hitPointGauge.Add(-score.getPoint - combo.point, 0.4f);
    }

    public override IEnumerator CoShootComboNumber()
    {
        yield return StartCoroutine(combo.CoShootPoints(_hitPointGauge.transform.position));
    }

    public override void ShowPlayUI()
    {
        _hitPointGauge.gameObject.SetActive(true);
        _hitPointGauge.Show();
    }

    public override void HidePlayUI()
    {
        _hitPointGauge.Hide();
    }
}
