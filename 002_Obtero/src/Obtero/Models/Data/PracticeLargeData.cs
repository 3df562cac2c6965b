#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// 練習データ一覧
    /// </summary>
    [Serializable]
    public partial class PracticeLargeData : AbstractEntity
            , IdentifiableEntity
    {
		private int _id;

		/// <summary>
    /// 練習種別 (1: 能力向上練習、3: 選手ロック解除、4: チュートリアル)
		/// </summary>
		[JsonProperty("type")]
		public Obtero.Models.Data.PracticeLargeData.Type type;

		/// <summary>
    /// 練習名
		/// </summary>
		[JsonProperty("name")]
		public string name;

		/// <summary>
    /// エリアID
		/// </summary>
		[JsonProperty("area_id")]
		public int areaId;

		/// <summary>
    /// 説明
		/// </summary>
		[JsonProperty("explanation")]
		public string explanation;

		/// <summary>
    /// 階層
		/// </summary>
		[JsonProperty("stage")]
		public int stage;

		/// <summary>
    /// マシン利用体力
		/// </summary>
		[JsonProperty("necessary_physical")]
		public int necessaryPhysical;

		/// <summary>
    /// サイコロ数
		/// </summary>
		[JsonProperty("dice_count")]
		public int diceCount;

		/// <summary>
    /// マス数
		/// </summary>
		[JsonProperty("square_count")]
		public int squareCount;

		/// <summary>
    /// 施設マス数
		/// </summary>
		[JsonProperty("facility_square_count")]
		public int facilitySquareCount;

		/// <summary>
    /// 施設グループ表示優先順位
		/// </summary>
		[JsonProperty("facility_group")]
		public int facilityGroup;

		/// <summary>
    /// コレクションID
		/// </summary>
		[JsonProperty("collection_id")]
		public int collectionId;

		/// <summary>
		/// id
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// 選手ロック解除条件を取得する
		/// </summary>
		public PracticeUnlockConditionData GetPracticeUnlockCondition() {
			// The lookup key is this practice's id; that the condition rows are keyed by practice
			// id rests on MasterDataManager.
			return MasterDataManager.GetPracticeUnlockCondition(id);
		}
		/// <summary>
		/// 練習種別
		/// </summary>
		public enum Type
		{
    /// <summary>
    /// 通常
    /// </summary>
			Normal = 1,
    /// <summary>
    /// 選手ロック解除
    /// </summary>
			Lock = 3,
    /// <summary>
    /// チュートリアル
    /// </summary>
			Tutorial = 4,
    /// <summary>
    /// サイクリング
    /// </summary>
			Cycling = 5,
    /// <summary>
    /// 選手ロック解除(サイクリング)
    /// </summary>
			CyclingLock = 6,
		}
	}
}
