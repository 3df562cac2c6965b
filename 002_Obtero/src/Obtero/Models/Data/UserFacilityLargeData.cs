/*
 * Tracks a user's facility and derives its level from experience. Current experience is the
 * server's experiencePoint plus the experience gained in practice, which is read from and written
 * to the practice service state by facility id. The level comes from master data and is cached
 * until current experience changes. Effects, names, images and the next-level threshold are all
 * looked up for that level, and the facility is at max level when no next-level effect exists.
 */
using System;
using Obtero.Common;
using Obtero.Service;
using Beltelio;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserFacilityLargeData : AbstractEntity, IdentifiableLongEntity
	{
		public UserFacilityLargeData() { }

		private long _id;
		[JsonProperty("id")]
		public virtual long
			id {
			get { return _id; }
			set { _id = value; }
		}

		[JsonProperty("user_id")]
		public long userId;

		[JsonProperty("facility_id")]
		public int facilityId;

		[JsonProperty("experience_point")]
		public int experiencePoint;

		/// <summary>
		/// _prevExperience starts at -1, so the first read of level with any non-negative
		/// experience queries master data. The 1 in _cacheLevel is only a starting value.
		/// </summary>
		private int _cacheLevel = 1;
		private long _prevExperience = -1;

		/// <summary>
		/// 現在のレベルを取得
		/// </summary>
		[JsonIgnore]
		public int level
		{
			get {
				if( currentExperience != _prevExperience )
				{
					_cacheLevel = MasterDataManager.GetFacilityLevel(this.facilityId, this.currentExperience);
					_prevExperience = currentExperience;
				}
				return _cacheLevel;
			}
		}

		[JsonIgnore]
		public int gotExperiencePoint
		{
			get
			{
				// Nothing is stored here: each get and set obtains the state through
				// PracticeServiceGenerated.New() and keys it by this facility's id.
				var practiceState = PracticeServiceGenerated.New().GetState();
				return practiceState.GetFacilityGotExperience(this.id);
			}
			set
			{
				var practiceState = PracticeServiceGenerated.New().GetState();
				practiceState.SetFacilityGotExperience(this.id, value);
			}
		}

		[JsonIgnore]
		//現在の経験値（サーバーから受け取った経験値　＋　練習で獲得した経験値）
		public long currentExperience
		{
			get { return this.experiencePoint + this.gotExperiencePoint; }
		}

		/// <summary>
		/// 経験値ゲージに使う現在経験値の割合（0～1）を取得
		/// </summary>
		[JsonIgnore]
		public float currentExperienceGauge
		{
			get
			{
				// At max level the gauge reads 0 instead of a ratio.
				if (this.IsMaxLevel())
				{
					return 0;
				}

				int currentLevelNecessaryExperiencePoint = GetFacilityEffect().necessaryExperiencePoint;
				int nextLevelNecessaryExperiencePoint = GetNextLevelExperiencePoint();

				// Gives the fraction of the way from this level's threshold to the next. For
				// example, thresholds of 100 and 300 with 150 current experience give 50 / 200 =
				// 0.25.
				int number = nextLevelNecessaryExperiencePoint - currentLevelNecessaryExperiencePoint;
				float currentKeikenchi = (float)(this.currentExperience - currentLevelNecessaryExperiencePoint);

				return currentKeikenchi / number;
			}
		}

		/// <summary>
		/// 施設のマスタデータを取得
		/// </summary>
		public FacilityData GetFacility()
		{
			return MasterDataManager.GetFacility(this.facilityId);
		}

		/// <summary>
		/// 現在のレベルの施設効果のマスタデータを取得
		/// </summary>
		public FacilityEffectData GetFacilityEffect()
		{
			return MasterDataManager.GetFacilityEffect(this.facilityId, this.level);
		}

		/// <summary>
		/// 現在のレベルの施設名を取得
		/// </summary>
		public string GetFacilityName()
		{
			return GetFacilityName(this.level);
		}

		public string GetFacilityName(int facilityLevel)
		{
			return MasterDataManager.GetFacilityName(this.facilityId, facilityLevel);
		}

		/// <summary>
		/// 現在のレベルの施設画像名を取得
		/// </summary>
		public string GetImageName()
		{
			return GetImageName(this.level);
		}

		public string GetImageName(int facilityLevel)
		{
			// The image name is a fixed prefix followed by the facility grade at the given level.
			return "square_obj_facility_" + MasterDataManager.GetFacilityGrade(this.facilityId, facilityLevel);
		}

		/// <summary>
		/// 次のレベルの施設効果のマスタデータを取得
		/// </summary>
		public FacilityEffectData GetNextLevelFacilityEffect()
		{
			return MasterDataManager.GetFacilityEffect(this.facilityId, this.level + 1);
		}

		/// <summary>
		/// 今のレベルがMaxか
		/// </summary>
		/// <returns>true Max狩猟</returns>
		public bool IsMaxLevel()
		{
			return this.GetNextLevelFacilityEffect() == null ? true : false;
		}

		public int GetNextLevelExperiencePoint()
		{
			var nextLevelData = this.GetNextLevelFacilityEffect();

			if (nextLevelData == null)
			{
				return 0;
			}

			return nextLevelData.necessaryExperiencePoint;
		}
	}
}
