/*
 * Boss meteor collect request: the base request plus the meteor token and remaining shots; Merge
 * takes only meteorResult from another request.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class MeteorBossCollectRequestData : MeteorCollectRequestData
	{
		/// <summary>
		/// ボス流星に当たるパラメータ
		/// </summary>
		[JsonProperty("meteor_token")]
		public string meteorToken;

		/// <summary>
		/// 残り弾数
		/// </summary>
		[JsonProperty("remain_life")]
		public int remainLife;

		public virtual void Merge(MeteorCollectRequestData data)
		{
			// meteorToken and remainLife are not touched, so they keep whatever this instance
			// already holds.
			this.meteorResult = data.meteorResult;
		}
	}
}
