/*
 * Declares cutie operations for subclasses. They cover changing by cutie id, consuming growth,
 * cure and utility items, completing or cancelling growth, and fetching common serif stories.
 * Growth can be finished through GrowthItemComplete or InstantComplete, whose delegates share the
 * same three-argument shape.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class CutieServiceGenerated : AbstractService
	{
		public delegate void OnSuccessChange();
		public abstract void Change(int cutieId, OnSuccessChange onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGrowthItemConsume();
		public abstract void GrowthItemConsume(int cutieGrowthItemId, OnSuccessGrowthItemConsume onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGrowthItemCancel();
		/// <summary>
		/// GrowthItemCancel takes no id, unlike GrowthItemConsume, so the caller does not choose
		/// which item it acts on.
		/// </summary>
		public abstract void GrowthItemCancel(OnSuccessGrowthItemCancel onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGrowthItemComplete(List<SpecialityUpdateInfoData> specialityUpdateInfo, UserSkillBookData userSkillBookData, StoryData tutorialStory);
		/// <summary>
		/// positionType here is a nullable int, not the Const.FieldingPositionType enum that
		/// AvatarServiceGenerated uses.
		/// </summary>
		public abstract void GrowthItemComplete(int? positionType, OnSuccessGrowthItemComplete onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessInstantComplete(List<SpecialityUpdateInfoData> specialityUpdateInfo, UserSkillBookData userSkillBookData, StoryData tutorialStory);
		/// <summary>
		/// InstantComplete also takes a cutieGrowthItemId, which GrowthItemComplete does not.
		/// </summary>
		public abstract void InstantComplete(int cutieGrowthItemId, int? positionType, OnSuccessInstantComplete onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessCureItemConsume();
		public abstract void CureItemConsume(int cutieCureItemId, OnSuccessCureItemConsume onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessCutieCommonSerif(List<StoryData> stories);
		public abstract void CutieCommonSerif(OnSuccessCutieCommonSerif onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUtilityItemConsume(SpecialityUpdateInfoData specialityUpdateInfo, UserCutieLargeData userCutie);
		/// <summary>
		/// The ids differ in width: userCutieId and cutieUtilityItemId are long, while specialityId
		/// is int. The callback returns one SpecialityUpdateInfoData rather than a list.
		/// </summary>
		public abstract void UtilityItemConsume(long userCutieId, int specialityId, long cutieUtilityItemId, OnSuccessUtilityItemConsume onSuccess, OnFailure onFailure);
		
		protected CutieServiceGenerated() {}

		public static CutieService New()
		{
			return new CutieService();
		}
	}
}
