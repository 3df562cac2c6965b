/*
 * Holds the stamina and physical recovery amounts of a facility effect. Both are ints that stay 0
 * when their JSON keys are absent.
 */
#pragma warning disable 0169
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
    /// <summary>
    /// 施設恩恵の回復データ
    /// </summary>
    [Serializable]
    public class RecoveryEffectBaseData : AbstractEntity
    {

		/// <summary>
    /// スタミナ
		/// </summary>
		[JsonProperty("stamina")]
		public int stamina;

		/// <summary>
    /// 体力
		/// </summary>
		[JsonProperty("physical")]
		public int physical;
        public RecoveryEffectBaseData()
        {
        }
    }
}
