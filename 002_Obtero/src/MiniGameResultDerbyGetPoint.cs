using UnityEngine;

/// <summary>
/// 助太刀 獲得戦力
/// </summary>
public class MiniGameResultDerbyGetPoint : MiniGameResultGetBattlePoint
{

    // ラベル "獲得戦力スポーツドリンク"
    [SerializeField]
    private UILabel _surfixLabel;

    public MiniGameResultDerbyGetPoint() : base() {
    }

    public override void Awake()
    {
        base.Awake();
        // The prefab held its unit label, as the prefab file built it.
        _surfixLabel = MiniGameController.Own<UILabel>(_surfixLabel, transform);
    }

    /// <summary>
    /// Left empty on purpose so the base initialization does not run.
    /// </summary>
    public override void Init() {
        // 何もしない
    }

    public void SetTitle(string title, string unit)
    {
        // _label comes from the base class. The unit is shown in a separate label placed after it.
        _label.text = title;
        _surfixLabel.text = unit;
    }
}
