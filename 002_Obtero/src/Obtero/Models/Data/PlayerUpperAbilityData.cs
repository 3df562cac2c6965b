/*
 * Carries seven per-player ability values, each read from a JSON key with an upper_ prefix: power,
 * meet, fielding, run, velocity, control and breaking ball. Each value is a virtual int property
 * over a private backing field, matching the PlayerUpperAbilityEntity interface the class lists.
 * ProfilePlayerDetailPlayerData holds an instance of it in its upperAbility field.
 */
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
    /// プレイヤーデータ
    /// </summary>
    [Serializable]
    public partial class PlayerUpperAbilityData : AbstractEntity
            , PlayerUpperAbilityEntity
    {
		/// <summary>
		/// These backing fields are plain ints with no initializer, so any key missing from the
		/// JSON leaves its value at 0 rather than null.
		/// </summary>
		private int _upperPower;
		private int _upperMeet;
		private int _upperFielding;
		private int _upperRun;
		private int _upperVelocity;
		private int _upperControl;
		private int _upperBreakingBall;

		/// <summary>
		/// パワー
		/// </summary>
		[JsonProperty("upper_power")]
		public virtual int upperPower
		{
			get { return _upperPower; }
			set { _upperPower = value; }
		}

		/// <summary>
		/// ミート
		/// </summary>
		[JsonProperty("upper_meet")]
		public virtual int upperMeet
		{
			get { return _upperMeet; }
			set { _upperMeet = value; }
		}

		/// <summary>
		/// 守備
		/// </summary>
		[JsonProperty("upper_fielding")]
		public virtual int upperFielding
		{
			get { return _upperFielding; }
			set { _upperFielding = value; }
		}

		/// <summary>
		/// 走力
		/// </summary>
		[JsonProperty("upper_run")]
		public virtual int upperRun
		{
			get { return _upperRun; }
			set { _upperRun = value; }
		}

		/// <summary>
		/// 球速
		/// </summary>
		[JsonProperty("upper_velocity")]
		public virtual int upperVelocity
		{
			get { return _upperVelocity; }
			set { _upperVelocity = value; }
		}

		/// <summary>
		/// 制球
		/// </summary>
		[JsonProperty("upper_control")]
		public virtual int upperControl
		{
			get { return _upperControl; }
			set { _upperControl = value; }
		}

		/// <summary>
		/// 変化球
		/// </summary>
		[JsonProperty("upper_breaking_ball")]
		public virtual int upperBreakingBall
		{
			get { return _upperBreakingBall; }
			set { _upperBreakingBall = value; }
		}
	}
}
