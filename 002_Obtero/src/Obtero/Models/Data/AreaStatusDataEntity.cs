/*
 * Extends TermEntity, so an area status also carries start and end times, along with the area id,
 * paired training players, and raid and derby ids that may be null.
 */
using System.Collections.Generic;

namespace Obtero.Models.Data
{
    /// <summary>
    /// ユーザの現在のエリア状態を取得するUserAPIのレスポンスで使用する
    /// </summary>
    public interface AreaStatusDataEntity : TermEntity
    {
        int areaId { get; set; }
        List<PairTrainingPlayerData> pairTrainingPlayers { get; set; }
        int? raidId { get; set; }
        int? derbyId { get; set; }
    }
}
