/*
 * Holds the avatar being edited: its id, the id of the user's owned avatar, the player name, and
 * the fielding position.
 */
namespace Obtero.Models.State {

    /// <summary>
    /// アバター状態処理
    /// </summary>
    public class AvatarState : IBaseState {

        /// <summary>
        /// Calls Clear, so a new instance and a cleared one hold the same defaults: zero ids, an
        /// empty name, and Pitcher.
        /// </summary>
        public AvatarState() {
            Clear();
        }

        public void Clear() {
            avatarId                = 0;
            userUnlockedAvatarId    = 0;
            playerName              = string.Empty;
            positionType            = Const.FieldingPositionType.Pitcher;
        }

        // データモデル

        /// <summary>
        /// アバターID。
        /// </summary>
        public int avatarId;

        /// <summary>
        /// ユーザーが保持しているアバターのID。
        /// </summary>
        public long userUnlockedAvatarId;

        /// <summary>
        /// プレイヤー名。
        /// </summary>
        public string playerName;

        /// <summary>
        /// 守備位置。
        /// </summary>
        public Const.FieldingPositionType positionType = Const.FieldingPositionType.Pitcher;

    }

}
