/*
 * Carries data collected across the first tutorial: avatar, world, names, practice and story info,
 * checkpoints, the equipped card and collection items. CanRegister decides from registerPositions
 * whether a fielding position may be registered.
 */
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.State
{
    public class FirstTutorialState : IBaseState
    {
        /// <summary>
		/// 選択された声援（描画するシーンごとに参照する値を変える）
		/// </summary>
		public string challenge;

		/// <summary>選手の残り挑戦可能数</summary>
		public int challengeFailureCount;

		//最初はチュートリアル用初期化ページを通る必要があるので保持しておく。
		public AvatarData avatar;
		public int worldId;

        // 登録可能なポジション。チュートリアルの途中から取ったデータを持っていく場合に使う。
		public List<RegisterablePositionData> registerPositions;
        public Const.FieldingPositionType positionType = Const.FieldingPositionType.Fielder;
		public string userName;
		public string playerName;

		/// <summary>プラクティス完了状態</summary>
		public bool isPracticeComplete;

        /// <summary>
        /// A set, so passing the same checkpoint again adds nothing.
        /// </summary>
        public HashSet<int> passedCheckPoints = new HashSet<int>();

        /// <summary>プラクティスで装備した能力カードID</summary>		
		public int equipGameItemId;
		public bool equipedGameItem;

		/// <summary>保存用</summary>
		public string inviteCode = string.Empty;
        public bool usedSkillPhaseTwo;
        public bool usedSkillPhaseFour;
        public bool sendYell;
		public bool playLastInning;

        public TutorialPracticeInfoData practiceInfo;
        public TutorialStoryInfoData storyInfo;
		public PlayerLargeData afterPlayer;			//ゲーム開始前の認識に使いづらいデータは、ステートに保存しておく
        public int timesStopOnAbilitySquare;
		public int receivedFieldingGauge;

		public CollectionData collection;
		public CollectionItemData collectionItem;
		public CollectionTaskData collectionTask;
		public CollectionTaskIncentiveData collectionTaskIncentive;

		public FirstTutorialState()
		{
            this.registerPositions = new List<RegisterablePositionData>();
		}
		
		/// <summary>
		/// A null list or a type with no entry allows registration; otherwise the first entry for
		/// the type decides, and later duplicates are ignored. Example: entries Pitcher false, then
		/// Pitcher true, give false for Pitcher and true for any other type.
		/// </summary>
		public bool CanRegister(Const.FieldingPositionType positionType)
		{
			if (this.registerPositions == null)
			{
				return true;
			}
			
			bool canRegister = true;
            foreach (var position in this.registerPositions)
			{
				if (position.type == positionType)
				{
					canRegister = position.canRegister;
					break;
				}
			}
			return canRegister;
		}

	}
}
