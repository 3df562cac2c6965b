namespace Obtero.Models.Data
{
    /// <summary>
    /// All three are nullable ints, so check HasValue before reading them.
    /// </summary>
    public interface GameItemAttrsEntity
    {
        /// <summary>
        /// 選手ごとのスキルID
        /// </summary>
        int? activeSkillId { get; set; }

        /// <summary>
        /// 選手ごとのスキルID
        /// </summary>
        int? normalSkillId { get; set; }

        /// <summary>
        /// タイプ画像番号
        /// </summary>
        int? typeImageNumber { get; set; }
    }
}
