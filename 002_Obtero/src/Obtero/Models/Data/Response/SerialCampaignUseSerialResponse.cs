/*
 * Holds the gifts from user_gifts and implements WithPageEntity. The pager is reached through a
 * virtual property over a private field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class SerialCampaignUseSerialResponse : AbstractEntity, WithPageEntity
    {
		[JsonProperty("user_gifts")]
        public List<UserGiftLargeData> userGifts;

		#region Transient
		private PagerData _pager;
		#endregion

		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager; }
			set { _pager = value; }
		}
    }
    
}
