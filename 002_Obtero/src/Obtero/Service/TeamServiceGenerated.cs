namespace Obtero.Service
{
    /// <summary>
    /// Abstract contract for team naming, creation, search, transfer and the pickup board.
    /// </summary>
    public abstract class TeamServiceGenerated : AbstractService
    {
        #region Delegate
        public delegate void OnSuccessChangeSyllable(Obtero.Models.Data.TeamLargeData teamData);
        public delegate void OnSuccessListCandidateInfo(System.Collections.Generic.List<Obtero.Models.Data.TeamCandidateInfo> teamCandidateInfos);
        public delegate void OnSuccessCreate();
        public delegate void OnSuccessSearchTeamName(System.Collections.Generic.List<Obtero.Models.Data.TeamLargeData> teams);
        public delegate void OnSuccessTransfer(Obtero.Models.Data.TeamLargeData teamData, Obtero.Models.Data.TeamRankingMinimumData teamRanking, System.Collections.Generic.List<Obtero.Models.Data.TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, System.Nullable<int> hasTeamQuestionnaire);
        public delegate void OnSuccessPickupBoardListInfo();
        /// <summary>
        /// teamId is null when no application is pending. For the farm or main team, this follows
        /// the isFarm argument.
        /// </summary>
        public delegate void OnSuccessApplyingTeam(System.Nullable<int> teamId);
        #endregion

        #region API
        /// <summary>
        /// 愛称変更API
        /// </summary>
        /// <param name="syllable">音節</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamController.php</param>
        /// <param>phpAction:callChangeSyllable</param>
        public abstract void ChangeSyllable(string syllable, OnSuccessChangeSyllable onSuccess, OnFailure onFailure);

        /// <summary>
        /// 候補一覧取得
        /// </summary>
        /// <param name="kana">かな</param>
        /// <param name="blockId">地方ID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamController.php</param>
        /// <param>phpAction:callListCandidateInfo</param>
        public abstract void ListCandidateInfo(string kana, System.Nullable<int> blockId, OnSuccessListCandidateInfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// チーム作成API
        /// </summary>
        /// <param name="teamId">チームID</param>
        /// <param name="teamNameId">チームネームID</param>
        /// <param name="teamNameNum">チームネーム番号</param>
        /// <param name="syllable">音節</param>
        /// <param name="blockId">ブロックID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamController.php</param>
        /// <param>phpAction:callCreate</param>
        public abstract void Create(System.Nullable<int> teamId, System.Nullable<int> teamNameId, System.Nullable<long> teamNameNum, string syllable, int blockId, OnSuccessCreate onSuccess, OnFailure onFailure);

        /// <summary>
        /// チームを名前で検索
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="kana">かな</param>
        /// <param name="prefecture">都道府県ID</param>
        /// <param name="leagueId">リーグID</param>
        /// <param name="blockId">地方ID</param>
        /// <param name="sortColumn">ソートカラムID</param>
        /// <param name="sortType">ソート順ID</param>
        /// <param name="isTransferable">移籍開放チーム(true)を探すかどうか</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamController.php</param>
        /// <param>phpAction:callSearchTeamName</param>
        public abstract void SearchTeamName(System.Nullable<int> page, string kana, System.Nullable<int> prefecture, System.Nullable<int> leagueId, System.Nullable<int> blockId, int sortColumn, int sortType, System.Nullable<bool> isTransferable, OnSuccessSearchTeamName onSuccess, OnFailure onFailure);

        /// <summary>
        /// 移籍
        /// </summary>
        /// <param name="teamId">移籍先チームID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamController.php</param>
        /// <param>phpAction:callTransfer</param>
        public abstract void Transfer(int teamId, OnSuccessTransfer onSuccess, OnFailure onFailure);

        /// <summary>
        /// ピックアップ掲示板リスト
        /// </summary>
        /// <param name="isPrivate">非公開フラグ</param>
        /// <param name="ignoreTeamIds">除外するチームIDの配列</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamController.php</param>
        /// <param>phpAction:callPickupBoardListInfo</param>
        public abstract void PickupBoardListInfo(System.Nullable<int> isPrivate, System.Collections.Generic.List<int> ignoreTeamIds, OnSuccessPickupBoardListInfo onSuccess, OnFailure onFailure);

        /// <summary>
        /// 申請中チーム取得API
        /// </summary>
        /// <param name="isFarm">２軍チームの場合はtrue</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:TeamController.php</param>
        /// <param>phpAction:callApplyingTeam</param>
        public abstract void ApplyingTeam(bool isFarm, OnSuccessApplyingTeam onSuccess, OnFailure onFailure);
        #endregion

        /// <summary>
        /// Protected so that only TeamService derives from it.
        /// </summary>
        protected TeamServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static TeamService New()
        {
            // Returns a new TeamService on each call.
            return new TeamService()
            ;
        }
    }
}
