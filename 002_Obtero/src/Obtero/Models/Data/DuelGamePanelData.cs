/*
 * One named panel of a duel game, identified by id through IdentifiableEntity; it is the element
 * type of DuelGameLargeData.panels.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelGamePanelData : AbstractEntity, IdentifiableEntity
	{
		/// <summary>
		/// 回戦数
		/// </summary>
		private int _id;
		[JsonProperty("id")]
		public virtual int id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		/// <summary>
		/// パネル名
		/// </summary>
		[JsonProperty("caption")]
		public string caption;

		public DuelGamePanelData () : base()
		{
		}
	}
}
