using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamEventDuelPointLargeData : TeamEventDuelPointData
    {
		/// <summary>
        /// ポイント装飾
        /// </summary>
        public enum PointDecorationType
		{
			/// <summary>通常</summary>
			Normal	= 1,
			/// <summary>グレード</summary>
			Grade	= 2,
			/// <summary>エクセレント</summary>
			Excellent	= 3,
		}

        /// <summary>攻撃側ポイント装飾</summary>
        [JsonProperty("batting_point_decoration_type") ] public PointDecorationType battingPointDecorationType;
        /// <summary>守備側ポイント装飾</summary>
        [JsonProperty("pitching_point_decoration_type") ] public PointDecorationType pitchingPointDecorationType;
        /// <summary>
        /// This is a lazy cache of master data keyed by eventId and duelPhase; it is reset by Merge
        /// but not when those values change through the setters.
        /// </summary>
        EventDuelPhaseLargeData _phaseData = null;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamEventDuelPointLargeData() {}
        
        /// <summary>
        /// マージ
        /// </summary>
        public virtual void Merge(TeamEventDuelPointData data)
        {
            // Every base field is copied, including the audit timestamps, but the decoration types
            // are kept; the cached phase is cleared.
            this.id = data.id;
			this.eventId = data.eventId;
			this.duelPhase = data.duelPhase;
			this.battingPoint = data.battingPoint;
			this.pitchingPoint = data.pitchingPoint;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.teamId = data.teamId;
			_phaseData = null;
        }
        /// <summary>フェーズデータ</summary>
        [JsonIgnore] public EventDuelPhaseLargeData phaseData
        {
            get
            {
                if ( _phaseData == null ) 
                {
                    _phaseData = MasterDataManager.GetDuelPhase( eventId , duelPhase );
                }
                return _phaseData;
            }
        }

        [JsonIgnore] public int gameNumber
        {
            get
            {
                // A missing phase master row yields 0, so treat 0 as "unknown game".
                if ( phaseData != null ) { return phaseData.gameNumber; }
                return 0;
            }
        }

    }
}
