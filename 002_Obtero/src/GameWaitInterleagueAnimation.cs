/// <summary>
/// チーム対抗戦、ゲーム待機アニメ管理クラス
/// </summary>
public class GameWaitInterleagueAnimation : GameWaitKoshienAnimation
{
}
