/*
 * Carries the data a practice session starts from: the player, area and practice records, a token,
 * board squares, pair-training partners and facilities. It also holds ability and friendship caps
 * and the stories tied to milestones.
 */
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	public class PracticeInitialData : ResumableInitData
	{
		public PlayerLargeData player;
		public AreaLargeData area;
		public PracticeLargeData practice;
		public string practiceToken;
		public List<SquareData> squareDataList;
		public List<PairTrainingPlayerData> pairTrainingPlayers;
		public List<UserFacilityLargeData> userFacilities;
		public StoryData pairTrainingPracticeCompleteStory;
		/// <summary>
		/// Defaults to int.MaxValue, so friendship has no cap unless one is assigned.
		/// </summary>
		public int maxPlayerFriendship = int.MaxValue;
		public List<StoryData> maxTotalAbilityStories = new List<StoryData> ();
		public StoryData completeStory;
		public int facilityExperiencePoint;
		public StoryData growthLockMaxTotalAbilityStory;
		public List<StoryData> upperAbilityStories = new List<StoryData> ();
		public int bonusUpperAbility;
		public TutorialPracticeStoryInfoData firstGameItemExpUpStory;
		public StoryData gameItemExperiencePointStory;
		public StoryData gameItemExperiencePointDisabledStory;
		public StoryData gameItemExperiencePointCompletedStory;
		/// <summary>
		/// Nullable, so a missing cap is distinct from a cap of 0.
		/// </summary>
		public int? capAbility;
		public StoryData capAbilityStory;
		public int capLeagueTotalAbility;
		public StoryData capLeagueTotalAbilityStory;
	}
}
