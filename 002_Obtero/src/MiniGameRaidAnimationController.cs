/*
 * Raid animation controller that keeps every base default unchanged.
 */
using UnityEngine;

public class MiniGameRaidAnimationController : MiniGameAnimationController {
}
