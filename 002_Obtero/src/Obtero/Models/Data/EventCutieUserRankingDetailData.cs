using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>（レスポンス）イベントキューティーランキングデータ（エンブレムなし）</summary>
    [Serializable]
    public class EventCutieUserRankingDetailData : EventCutieUserRankingDetailDataGenerated
    {
    }
}
