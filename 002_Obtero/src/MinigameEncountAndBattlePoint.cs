/*
 * Declares an empty subclass of MiniGameBonusItemBase with no members.
 */
using UnityEngine;

public class MinigameEncountAndBattlePoint : MiniGameBonusItemBase {
}
