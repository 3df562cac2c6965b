/*
 * Declares the locker requests a concrete service implements: equipping game and avatar items
 * directly or by saved set number, renaming sets, consuming recovery items, and toggling locks on
 * game items, extensions and skill books. Every method returns void and reports through a typed
 * success delegate or OnFailure. Only AvatarItemEquip and RecoveryItemConsume hand back data; the
 * rest report success with no payload. New returns a fresh LockerService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class LockerServiceGenerated : AbstractService
	{
		/// <summary>
		/// Equipping avatar items returns the affected user items as a list.
		/// </summary>
		public delegate void OnSuccessAvatarItemEquip(List<UserItemLargeData> userItems);
		public delegate void OnSuccessAvatarItemEquipmentSetChangeName();
		public delegate void OnSuccessAvatarItemEquipmentSetEquip();
		public delegate void OnSuccessGameItemEquip();
		public delegate void OnSuccessGameItemEquipRecommend();
		public delegate void OnSuccessGameItemEquipmentSetChangeName();
		public delegate void OnSuccessGameItemEquipmentSetEquip();
		public delegate void OnSuccessLockExtension();
		public delegate void OnSuccessLockGameItem();
		public delegate void OnSuccessLockSkillBook();
		/// <summary>
		/// Consuming a recovery item returns the updated user, player and item records together.
		/// </summary>
		public delegate void OnSuccessRecoveryItemConsume(UserLargeData user, PlayerLargeData player, UserItemLargeData userItem);



		/// <summary>
		/// Each equipment slot id is nullable, so a caller may pass a value for some slots and null
		/// for the others.
		/// </summary>
		public abstract void GameItemEquip(int? priority, long? batId, long? gloveId, long? spikeId, OnSuccessGameItemEquip onSuccess, OnFailure onFailure);



		public abstract void GameItemEquipRecommend(OnSuccessGameItemEquipRecommend onSuccess, OnFailure onFailure);



		/// <summary>
		/// Sets are addressed by an int setNumber; the change-name calls pair that number with the
		/// new name string.
		/// </summary>
		public abstract void GameItemEquipmentSetEquip(int setNumber, OnSuccessGameItemEquipmentSetEquip onSuccess, OnFailure onFailure);



		public abstract void GameItemEquipmentSetChangeName(int setNumber, string name, OnSuccessGameItemEquipmentSetChangeName onSuccess, OnFailure onFailure);



		/// <summary>
		/// Each avatar slot id is an optional int, handled the same way as the game item slots
		/// above.
		/// </summary>
		public abstract void AvatarItemEquip(int? faceId, int? capId, int? beltId, int? uniformId, int? emblemId, OnSuccessAvatarItemEquip onSuccess, OnFailure onFailure);



		public abstract void AvatarItemEquipmentSetEquip(int setNumber, OnSuccessAvatarItemEquipmentSetEquip onSuccess, OnFailure onFailure);



		public abstract void AvatarItemEquipmentSetChangeName(int setNumber, string name, OnSuccessAvatarItemEquipmentSetChangeName onSuccess, OnFailure onFailure);



		/// <summary>
		/// amount is nullable, so a caller may send only the item id.
		/// </summary>
		public abstract void RecoveryItemConsume(int itemId, int? amount, OnSuccessRecoveryItemConsume onSuccess, OnFailure onFailure);



		/// <summary>
		/// The three lock calls share one shape: a long id for the user's item and a bool that sets
		/// or clears the lock.
		/// </summary>
		public abstract void LockGameItem(long userGameItemId, bool status, OnSuccessLockGameItem onSuccess, OnFailure onFailure);



		public abstract void LockExtension(long userExtensionId, bool status, OnSuccessLockExtension onSuccess, OnFailure onFailure);



		public abstract void LockSkillBook(long userSkillBookId, bool status, OnSuccessLockSkillBook onSuccess, OnFailure onFailure);


		public static LockerService New()
		{
			// Each call builds a new LockerService instance.
			return new LockerService();
		}
	}
}
