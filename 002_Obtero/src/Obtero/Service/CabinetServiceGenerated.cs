/*
 * Declares cabinet operations for subclasses to implement. Every success delegate here is
 * parameterless, so results reach callers only as a call to success or to OnFailure. Most calls
 * name a cabinet by the long userCabinetId; UnlockByGold instead takes the int cabinetId and a
 * unit.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class CabinetServiceGenerated : AbstractService
	{
		public delegate void OnSuccessList();
		public abstract void List(OnSuccessList onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGameItemList();
		public abstract void GameItemList(long userCabinetId, ItemBase.ItemType gameItemType, OnSuccessGameItemList onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPullOut();
		/// <summary>
		/// PullOut and PutIn both take one userCabinetId with a list of userGameItemIds, so a
		/// single call can cover several items.
		/// </summary>
		public abstract void PullOut(long userCabinetId, List<long> userGameItemIds, OnSuccessPullOut onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPutIn();
		public abstract void PutIn(long userCabinetId, List<long> userGameItemIds, OnSuccessPutIn onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUnlockByGold();
		public abstract void UnlockByGold(int cabinetId, int unit, OnSuccessUnlockByGold onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessRenameUnit();
		public abstract void RenameUnit(long userCabinetId, string name, OnSuccessRenameUnit onSuccess, OnFailure onFailure);
		
		protected CabinetServiceGenerated() {}

		public static CabinetService New()
		{
			return new CabinetService();
		}
	}
}
