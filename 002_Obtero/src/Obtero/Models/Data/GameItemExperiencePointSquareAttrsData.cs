/*
 * Extends the square attributes with a list of experience thresholds read from
 * "experience_points". Merge copies only the inherited stories field from another instance and
 * leaves the thresholds as they were.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GameItemExperiencePointSquareAttrsData : SquareAttrsBase
	{
		/// <summary>
		/// ゲームアイテム画像の回数分の経験値の閾値を取得・設定します。
		/// </summary>
		/// <value>ゲームアイテム画像の回数分の経験値の閾値</value>
		[JsonProperty("experience_points")]
		public List<int> experiencePoints;

		public virtual void Merge(SquareAttrsBase data)
		{
			this.stories = data.stories;
		}

		#region コンストラクタ

		public GameItemExperiencePointSquareAttrsData() : base()
		{
		}

		#endregion
	}
}
