using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Fixed practice setup for the tutorial: board squares and the dice rolls to use.
	/// </summary>
	[Serializable]
	public class TutorialPracticeInfoData : AbstractEntity
	{
		/// <summary>
		/// 練習
		/// </summary>
		[JsonProperty("practice")]
		public PracticeLargeData practice;

		/// <summary>
		/// マス情報
		/// </summary>
		[JsonProperty("squares")]
		public List<SquareData> squares;

		/// <summary>
		/// 出目
		/// </summary>
		[JsonProperty("dices")]
		public List<int> dices;
	}
}
