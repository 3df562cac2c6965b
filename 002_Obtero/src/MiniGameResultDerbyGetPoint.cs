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
