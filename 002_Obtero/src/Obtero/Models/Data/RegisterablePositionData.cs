/*
 * Pairs a fielding position type with a flag saying whether that position can be registered. The
 * flag is read through BoolConverter.
 */
using System;
using Newtonsoft.Json;

using static Obtero.Const;

namespace Obtero.Models.Data {

	[Serializable]
	public class RegisterablePositionData :
		AbstractEntity
	{

		/// <summary>
		/// 登録可能なポジション種別
		/// </summary>
		[JsonProperty("type")]
		public FieldingPositionType type;

		/// <summary>
		/// 登録可否
		/// </summary>
		[JsonConverter(typeof(Data.Response.BoolConverter))]
		[JsonProperty("can_register")]
		public bool canRegister;

		public RegisterablePositionData() {}

	}


}
