
/*
 * Holds the skill screen's state. The selected player is kept only as an id and resolved from
 * MyUserData on each read. Assigning a different player id clears the selected skill book. Clear
 * resets the override index, the skill book and the use status to New, but leaves the player id
 * and the tutorial fields untouched.
 */
using Obtero.Common;
using Obtero.Models.Data;

using Newtonsoft.Json;

namespace Obtero.Models.State
{
    /// <summary>
    /// スキル関連の状態
    /// </summary>
    public class PlayerSkillState : IBaseState
    {
        public delegate void OnCompleteAnimation();

        // Model
        public enum SkillNoteUseStatus
        {
            /// <summary>
            /// The status that Clear returns to.
            /// </summary>
            New,        // 新規
            Update,     // 進化時の新規装備
            Override         // 付け替えを可能にするための上書き
        }
        public SkillNoteUseStatus skillNoteUseStatus { get; set;}

        public bool isInTutorial { get; set;}
        public StoryData tutorialStory { get; set;}

        #region SelectedPlayer
        private long _selectedPlayerId;
        public long selectedPlayerId
        {
            get
            {
                return _selectedPlayerId;
            }
            set
            {
                // Assigning the same id again keeps the chosen book; a different id drops it, so a
                // book picked for one player is not carried over to another.
                if(_selectedPlayerId != value)
                {
                    _selectedPlayerId = value;
                    selectedSkillBook = null;
                }
            }
        }

        public PlayerLargeData selectedPlayer
        {
            get
            {
                // Looked up again on every get from the stored id.
                var player = MyUserData.Instance.GetPlayer(selectedPlayerId);
                return player;
            }
        }
        #endregion

        /// <summary>
        /// 選択中のスキルブック情報
        /// </summary>
        public UserSkillBookData selectedSkillBook { get; set; }

        public int overrideIndex { get; set;}

        public PlayerSkillState()
        {
		}

        /// <summary>
        /// Leaves selectedPlayerId, isInTutorial and tutorialStory unchanged.
        /// </summary>
        public void Clear() 
        {
            overrideIndex = 0;
            selectedSkillBook = null;
            skillNoteUseStatus = SkillNoteUseStatus.New; // 初期状態に戻す
        }
	}
}
