/*
 * Keeps team board search filters, loaded team and farm boards, beginner answers and the ids of
 * boards to hide, across screens.
 */
using Obtero.Models.Data;
using System.Collections.Generic;

namespace Obtero.Models.State
{
    public class TeamAppealBoardState : IBaseState
    {
        public UserAppealBoardLargeData.PlayStyle playStyle;
        public UserAppealBoardLargeData.TalkType talkType;
        public int? blockId;

        public List<TeamAppealBoardDetailData> teamAppealBoards;
        public List<FarmTeamAppealNormalData> farmTeamAppealBoards;

        public List<int> beginnerAnswers;
        public List<int> ignoreTeamAppealBoardIds = new List<int>();

        public TeamAppealBoardState()
        {
            // Safe to call here, because the field initializer creates the ignore list first.
            Clear();
        }

        public void Clear()
        {
            // Resets the filters, the team boards and the ignore list; farm boards and beginner
            // answers are kept.
            playStyle = UserAppealBoardLargeData.PlayStyle.None;
            talkType = UserAppealBoardLargeData.TalkType.None;
            blockId = null;

            teamAppealBoards = null;
            ignoreTeamAppealBoardIds.Clear();
        }
    }
}
