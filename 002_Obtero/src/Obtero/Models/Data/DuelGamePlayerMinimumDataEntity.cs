namespace Obtero.Models.Data
{
    /// <summary>
    /// Stamina costs are int here, while EventDuelPointEntity holds batting and pitching points as
    /// long.
    /// </summary>
    public interface DuelGamePlayerMinimumDataEntity
    {
        /// <summary>
        /// 打撃時の消費スタミナ
        /// </summary>
        int battingPoint { get; set; }

        /// <summary>
        /// 投球時の消費スタミナ
        /// </summary>
        int pitchingPoint { get; set; }
    }
}
