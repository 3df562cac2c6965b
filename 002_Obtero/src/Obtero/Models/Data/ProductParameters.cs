/*
 * Gathers optional item attributes from JSON: an active skill ID, a mind skill ID and an image
 * type number. Each is a nullable int behind a virtual property, so an absent or null key stays
 * null instead of becoming 0, and callers can tell "not set" apart from a real zero.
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
    /// パラメータ集約
    /// </summary>
    [Serializable]
    public partial class ProductParameters : AbstractEntity
            , GameItemAttrsEntity
    {
		private Nullable<int> _activeSkillId;
		private Nullable<int> _normalSkillId;
		private Nullable<int> _typeImageNumber;

		/// <summary>
		/// 投手アクティブスキルID
		/// </summary>
		[JsonProperty("active_skill_id")]
		public virtual Nullable<int> activeSkillId
		{
			get { return _activeSkillId; }
			set { _activeSkillId = value; }
		}

		/// <summary>
		/// 投手マインドスキルID
		/// </summary>
		[JsonProperty("normal_skill_id")]
		public virtual Nullable<int> normalSkillId
		{
			get { return _normalSkillId; }
			set { _normalSkillId = value; }
		}

		/// <summary>
		/// 画像種類番号
		/// </summary>
		[JsonProperty("type_image_number")]
		public virtual Nullable<int> typeImageNumber
		{
			get { return _typeImageNumber; }
			set { _typeImageNumber = value; }
		}
    }
}
