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
    /// 練習ダービー情報Response
    /// </summary>
    [Serializable]
    public partial class PracticeStartDerbyInfoResponse : AbstractEntity
    {

		/// <summary>
    /// 選手ダービーデータ
		/// </summary>
		[JsonProperty("user_derby")]
		public UserDerbyLargeData userDerby;
    }
}
