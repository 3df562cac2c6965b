/*
 * Declares extension operations on user game items. Attach takes an item id and an extension id
 * and passes back both records. Convert passes back a UserExtensionLargeData from an item id.
 * Compose takes two item ids and passes back a single UserGameItemLargeData.
 */
using At.Pkgs.Logging;
using System;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class ExtensionServiceGenerated : AbstractService
	{
		public delegate void OnSuccessAttach(UserGameItemLargeData userGameItem, UserExtensionLargeData userExtension);
		public abstract void Attach(long userGameItemId, long userExtensionId, OnSuccessAttach onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessConvert(UserExtensionLargeData userExtension);
		public abstract void Convert(long userGameItemId, OnSuccessConvert onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessCompose(UserGameItemLargeData userGameItem);
		public abstract void Compose(long userGameItemId, long convertUserGameItemId, OnSuccessCompose onSuccess, OnFailure onFailure);
		
		protected ExtensionServiceGenerated() {}

		public static ExtensionService New()
		{
			return new ExtensionService();
		}
	}
}
