/*
 * Describes a position from JSON (id, name and label) and uses the label to decide which player
 * stats apply. paramNames builds a new list of five parameter names on every read.
 * abilityTypesForPractice builds its list of four ability types once and caches it in _abilities.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;

	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// ポジションデータ
    /// </summary>
    [Serializable]
    public partial class PositionData : AbstractEntity
            , IdentifiableEntity
    {
		private int _id;

		/// <summary>
    /// 名称
		/// </summary>
		[JsonProperty("name")]
		public string name;

		/// <summary>
    /// ローマ字表記
		/// </summary>
		[JsonProperty("label")]
		public string label;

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
		/// 選手パラメータ名一覧
		/// </summary>
		public List<string> paramNames { get {
			List<string> result = new List<string>();
			// This is an exact, case-sensitive comparison, so only "pitcher" takes this branch.
			// Any other label, including null or "Pitcher", gets the fielder names.
			if (label == "pitcher") {
				result.Add("control");
				result.Add("fielding");
				result.Add("stamina");
				result.Add("breaking_ball");
				result.Add("velocity");
			} else {
				result.Add("meet");
				result.Add("fielding");
				result.Add("stamina");
				result.Add("run");
				result.Add("power");
			}
			return result;
		}}

		/// <summary>
		/// 練習で訓練する能力
		/// </summary>
		private List<Const.AbilityType> _abilities;
		public List<Const.AbilityType> abilityTypesForPractice
		{
			get
			{
				// The cache is filled on the first read and never rebuilt, so changing label later
				// does not change the result. Every caller also gets the same list instance.
				if (_abilities == null)
				{
					_abilities = new List<Const.AbilityType>();
					// This uses the same exact "pitcher" test as paramNames, so the two lists
					// always agree on which branch a position falls into.
					if (this.label == "pitcher")
					{
						_abilities.Add(Const.AbilityType.Velocity);
						_abilities.Add(Const.AbilityType.Control);
						_abilities.Add(Const.AbilityType.BreakingBall);
						_abilities.Add(Const.AbilityType.Fielding);
					}
					else //野手の場合
					{
						_abilities.Add(Const.AbilityType.Power);
						_abilities.Add(Const.AbilityType.Meet);
						_abilities.Add(Const.AbilityType.Run);
						_abilities.Add(Const.AbilityType.Fielding);
					}
				}
				return _abilities;
			}
		}
    }
}
