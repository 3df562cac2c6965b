/*
 * Declares the skill operations for a player: learn from a skill book, improve a skill, and remove
 * one. All three success delegates share one parameter list: a use status, the player before the
 * change, the book used, the resulting skill, an override index and an animation-complete callback
 * from PlayerSkillState. They are still distinct delegate types, so an instance of one cannot be
 * assigned to another.
 */
using Obtero.Models.Data;
using Obtero.Models.State;

namespace Obtero.Service
{
	public abstract class PlayerSkillServiceGenerated : AbstractService
	{
		/// <summary>
		/// onCompleteAnimation reaches the success handler as an argument, so the handler can run
		/// it once its own animation ends.
		/// </summary>
		public delegate void OnSuccessLearn(
			PlayerSkillState.SkillNoteUseStatus status,
			PlayerLargeData beforePlayerData,
			UserSkillBookData useSkillBookData,
			PlayerSkillData afterSkillData,
			int overrideIndex,
            Obtero.Models.State.PlayerSkillState.OnCompleteAnimation onCompleteAnimation
		);

		public delegate void OnSuccessImprove(
			PlayerSkillState.SkillNoteUseStatus status,
			PlayerLargeData beforePlayerData,
			UserSkillBookData useSkillBookData,
			PlayerSkillData afterSkillData,
			int overrideIndex,
            Obtero.Models.State.PlayerSkillState.OnCompleteAnimation onCompleteAnimation
		);

		public delegate void OnSuccessRemove(
			PlayerSkillState.SkillNoteUseStatus status,
			PlayerLargeData beforePlayerData,
			UserSkillBookData useSkillBookData,
			PlayerSkillData afterSkillData,
			int overrideIndex,
            Obtero.Models.State.PlayerSkillState.OnCompleteAnimation onCompleteAnimation
		);

		/// <summary>
		/// overwriteSkillId is nullable. Improve has no such parameter.
		/// </summary>
		public abstract void Learn(
			long playerId,
			int skillBookId,
			long userSkillBookId,
			int? overwriteSkillId,
			PlayerSkillServiceGenerated.OnSuccessLearn onSuccess,
			OnFailure onFailure
		);

		public abstract void Improve(
			long playerId,
			int skillBookId,
			long userSkillBookId,
			PlayerSkillServiceGenerated.OnSuccessImprove onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Identifies the skill by playerSkillId, not by a skill book as Learn and Improve do.
		/// </summary>
		public abstract void Remove(
			long playerId,
			long playerSkillId,
			PlayerSkillServiceGenerated.OnSuccessRemove onSuccess,
			OnFailure onFailure
		);


		protected PlayerSkillServiceGenerated()
		{

		}

		public static PlayerSkillService New()
		{
			return new PlayerSkillService();
		}
	}
}
