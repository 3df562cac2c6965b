/*
 * Extends IncentiveInfoResponseData with Merge, which overwrites this object's fields with those
 * of another instance.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class IncentiveInfoResponse : IncentiveInfoResponseData {
		
		/// <summary>
		/// Copies eight fields from data, null values included. Fields not listed here keep their
		/// values, and a null data throws NullReferenceException.
		/// </summary>
		public virtual void Merge(IncentiveInfoResponseData data) {
			this.headerAssetName = data.headerAssetName;
			this.backgroundAssetName = data.backgroundAssetName;
			this.backgroundAtlasName = data.backgroundAtlasName;
			this.backgroundSpriteName = data.backgroundSpriteName;
			this.standingStory = data.standingStory;
			this.story = data.story;
			this.incentiveDescription = data.incentiveDescription;
			this.userGifts = data.userGifts;
		}
	}
}
