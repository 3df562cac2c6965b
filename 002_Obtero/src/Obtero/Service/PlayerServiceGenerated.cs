/*
 * Declares the player-management operations, including renaming, stamina, listing, removal, name
 * checks, growth lock and bonus-point reset. Each is an abstract void method reporting through a
 * nested success delegate or onFailure. Several calls take a nullable playerId, leaving the target
 * to the implementation when it is null. The static New method returns a concrete PlayerService.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class PlayerServiceGenerated : AbstractService
	{
		public delegate void OnSuccessChangeSyllable(
			PlayerNormalData playerData
		);

		/// <summary>
		/// Hands back the stamina value before recovery, named prevStamina, so the caller can
		/// compare it with the new value.
		/// </summary>
		public delegate void OnSuccessRecoverStamina(
			int prevStamina
		);

		public delegate void OnSuccessStaminaInfo();

		/// <summary>
		/// One reply bundles the user's players, a minimal user record and the equipped items.
		/// </summary>
		public delegate void OnSuccessList(
			List<PlayerLargeData> players,
			UserMinimumData user,
			List<EquippedUserGameItemData> equippedItems
		);

		public delegate void OnSuccessChangeName();

		public delegate void OnSuccessRemove();

		public delegate void OnSuccessCheckName();

		public delegate void OnSuccessGrowthLock();

		public delegate void OnSuccessResetAbilityBonusPoint();

		/// <summary>
		/// playerId is nullable here and in ChangeName, unlike Remove and GrowthLock, which require
		/// one.
		/// </summary>
		public abstract void ChangeSyllable(
			string syllable,
			long? playerId,
			PlayerServiceGenerated.OnSuccessChangeSyllable onSuccess,
			OnFailure onFailure
		);

		public abstract void RecoverStamina(
			PlayerServiceGenerated.OnSuccessRecoverStamina onSuccess,
			OnFailure onFailure
		);

		public abstract void StaminaInfo(
			PlayerServiceGenerated.OnSuccessStaminaInfo onSuccess,
			OnFailure onFailure
		);

		public abstract void List(
			long userId,
			PlayerServiceGenerated.OnSuccessList onSuccess,
			OnFailure onFailure
		);

		public abstract void ChangeName(
			string name,
			long? playerId,
			PlayerServiceGenerated.OnSuccessChangeName onSuccess,
			OnFailure onFailure
		);

        /// <summary>
        /// Takes both a raw verification code and a verification code string, and passes both
        /// alongside the player id.
        /// </summary>
        public abstract void Remove(
            long playerId,
            string rawVerificationCode,
            string verificationCode,
            PlayerServiceGenerated.OnSuccessRemove onSuccess,
            OnFailure onFailure
        );

		/// <summary>
		/// The success callback has no arguments, so the caller learns the check's outcome from
		/// which callback runs.
		/// </summary>
		public abstract void CheckName(
			string text,
			PlayerServiceGenerated.OnSuccessCheckName onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// leagueId may be null, while playerId is required.
		/// </summary>
		public abstract void GrowthLock(
			long playerId,
			int? leagueId,
			PlayerServiceGenerated.OnSuccessGrowthLock onSuccess,
			OnFailure onFailure
		);

		public abstract void ResetAbilityBonusPoint(
			long playerId,
			PlayerServiceGenerated.OnSuccessResetAbilityBonusPoint onSuccess,
			OnFailure onFailure
		);


		protected PlayerServiceGenerated()
		{

		}

		public static PlayerService New()
		{
			return new PlayerService();
		}
	}
}
