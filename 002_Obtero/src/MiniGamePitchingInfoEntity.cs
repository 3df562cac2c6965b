/// <summary>
/// Miniゲーム用情報interface
/// </summary>
public interface MiniGamePitchingInfoEntity
{
    /// <summary>
    /// ボール回数
    /// </summary>
    int ballCount { get; set; }

    /// <summary>
    /// ストライク回数
    /// </summary>
    int strikeCount { get; set; }

    /// <summary>
    /// アウト回数
    /// </summary>
    int outCount { get; set; }

    /// <summary>
    /// ボーナスダメージ
    /// </summary>
    long bonusDamage { get; set; }
}
