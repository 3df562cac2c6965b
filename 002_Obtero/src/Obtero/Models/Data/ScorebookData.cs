/*
 * Result of one at-bat, read from JSON: involved player IDs and their weather attributes, outs,
 * batting order, RBIs, runners, a packed result code and skill effects. Accessors pick pitcher,
 * batter and catcher by list positions 0, 1 and 2. The result int packs a ScoreBookResult in its
 * tens and a course in its ones digit. GetLineName unpacks it into a name string.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

using static Obtero.Const;

namespace Obtero.Models.Data {

	[Serializable]
	public class ScorebookData :
		AbstractEntity
	{
		[JsonProperty("scorebook_id")]
		public long scorebookId;

		[JsonProperty("scorebook_player_ids")]
		public List<long> scorebookPlayerIds;

		/// <summary>
		/// 各プレイヤーの天候の属性
		/// </summary>		
		[JsonProperty("scorebook_player_weather_attributes")]
		public List<WeatherAttribute> scorebookPlayerWeatherAttributes;

		[JsonProperty("result_text")]
		public string resultText;

		[JsonProperty("out_count")]
		public int outCount;

		[JsonProperty("order_num")]
		public int orderNum;

		[JsonProperty("ribby")]
		public int ribby;

		[JsonProperty("runners")]
		public List<long> runners;

		[JsonProperty("result")]
		public int result;

		[JsonProperty("skill")]
		public List<GameSkillData> skill;

		/// <summary>
		/// skillのeffectとともにserverで加工済み
		/// </summary>
		[JsonProperty("skill_effect")]
		public List<GameSkillEffectData> skillEffect;

		/// <summary>
		/// 攻撃チームのスキル効果
		/// </summary>
		[JsonProperty("offence_skill_effect")]
		public List<GameSkillEffectData> offenceSkillEffect;

		/// <summary>
		/// 防御チームのスキル効果
		/// </summary>
		[JsonProperty("defence_skill_effect")]
		public List<GameSkillEffectData> defenceSkillEffect;

		[JsonProperty("homerun_count")]
		public int homerunCount;
		
		public ScorebookData () {}

		public long pitcherPlayerId
		{
			// Lists are ordered pitcher, batter, catcher, and a missing slot yields -1;
			// scorebookPlayerIds itself must be non-null, since Count is read without a check.
			get{ return scorebookPlayerIds.Count > 0 ? scorebookPlayerIds[0]:  -1; }
		}
		
		public long batterPlayerId
		{
			get{ return scorebookPlayerIds.Count > 1 ? scorebookPlayerIds[1] : -1; }
		}
		
		public long catcherPlayerId
		{
			get{ return scorebookPlayerIds.Count > 2 ? scorebookPlayerIds[2] : -1; }
		}

		public WeatherAttribute pitcherWeatherAttribute
		{
			get
			{
				// Unlike the ID accessors, a null or too-short list gives WeatherAttribute.None. A
				// present value is passed through Weather.GetFeatureSwitchAppliedValue before it
				// is returned.
				if ( scorebookPlayerWeatherAttributes == null || scorebookPlayerWeatherAttributes.Count <= 0 ) return WeatherAttribute.None;

				return Weather.GetFeatureSwitchAppliedValue( scorebookPlayerWeatherAttributes[ 0 ] );
			}
		}

		public WeatherAttribute batterWeatherAttribute
		{
			get
			{
				if ( scorebookPlayerWeatherAttributes == null || scorebookPlayerWeatherAttributes.Count <= 1 ) return WeatherAttribute.None;

				return Weather.GetFeatureSwitchAppliedValue( scorebookPlayerWeatherAttributes[ 1 ] );
			}
		}

		public WeatherAttribute catcherWeatherAttribute
		{
			get
			{
				if ( scorebookPlayerWeatherAttributes == null || scorebookPlayerWeatherAttributes.Count <= 2 ) return WeatherAttribute.None;

				return Weather.GetFeatureSwitchAppliedValue( scorebookPlayerWeatherAttributes[ 2 ] );
			}
		}

		public ScoreBookResult GetScoreBookResult()
		{
			return GetCode( result );
		}

		public int GetCource()
		{
			// The ones digit is the course: result 47 gives 47 % 10 = 7.
			return result % 10;
		}

		/// <summary>
		/// Splits result into code and course and hands both to the static overload; for example,
		/// result 47 gives code 40 and course 7.
		/// </summary>
		public string GetLineName()
		{
			ScoreBookResult code = GetScoreBookResult();
			int course = GetCource();
			
			return GetLineName( code, course );
		}

		public bool IsTeamEffect()
		{
			// True only when both team lists were present in the JSON; either one null gives
			// false, while empty lists still count as present.
			if (offenceSkillEffect != null && defenceSkillEffect != null ) return true;
			return false;
		}

		/// <summary>
		/// Several codes share one name, and bunt results ignore the course. Any code without a
		/// case falls back to the enum name, an underscore and the course, e.g. "Strikeout_3".
		/// </summary>
		public static string GetLineName( ScoreBookResult resultCode, int course )
		{
			switch ( resultCode )
			{
				case ScoreBookResult.Bunt_success:
				case ScoreBookResult.Bunt_fail:
					return string.Format( "bunt" );
				case ScoreBookResult.Safety_bunt_success:
					return string.Format( "safety_bunt" );
				case ScoreBookResult.Bounder:
				case ScoreBookResult.Fly:
				case ScoreBookResult.Error:
				case ScoreBookResult.Safety_bunt_fail:
					// Courses 7 and up give fly_N for all four codes. Below 7, Bounder and
					// Safety_bunt_fail give bounder_N, and Fly and Error give flyInfield_N. For
					// example, Fly with course 3 gives flyInfield_3, and Fly with course 8 gives
					// fly_8.
					if( course >= 7 ) return string.Format( "fly_{0}", course );
					if( resultCode == ScoreBookResult.Bounder || resultCode == ScoreBookResult.Safety_bunt_fail ) return string.Format( "bounder_{0}", course );
					return string.Format( "flyInfield_{0}", course );
				case ScoreBookResult.Infield_hit:
					return string.Format( "bounder_{0}", course );
				case ScoreBookResult.Hit_single:
					return string.Format( "hitSingle_{0}", course );
				case ScoreBookResult.Homerun:
				case ScoreBookResult.Homerun_with_fine_play:
					return string.Format( "homerun_{0}", course );
				case ScoreBookResult.Hit_double:
				case ScoreBookResult.Hit_triple:
					return string.Format( "hitDoubleTriple_{0}", course );
				case ScoreBookResult.Touch_up_success:
				case ScoreBookResult.Touch_up_fail:
					return string.Format( "touchup_{0}", course );
				case ScoreBookResult.Back_home_success:
				case ScoreBookResult.Back_home_fail:
					return string.Format( "backhome_{0}", course );
				case ScoreBookResult.Fine_play:
					return string.Format( "fineplay_{0}", course );
				default:
					return resultCode.ToString() + "_" + course;
			}
		}

		public static ScoreBookResult GetCode(int result)
		{
			// Drops the ones digit: 47 becomes (47 / 10) * 10 = 40, cast to ScoreBookResult.
			// Integer division truncates toward zero, so -7 gives 0.
			return (ScoreBookResult)(( result / 10 ) * 10);
		}

	}
	
}
