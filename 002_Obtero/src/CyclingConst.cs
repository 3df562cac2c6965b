/*
 * Fixed tuning numbers for the cycling stage (grid, speed, jump, platform, unit count, player
 * size) and an asset bundle name format.
 */
using UnityEngine;

public class CyclingConst {
	//
	// Main
	//
	public const float GRID_SIZE = 42f;
	public const float STAGE_SPEED = 7f * 78f;
	public const float JUMP_HEIGHT = 195f;
	public const float PLATFORM_HEIGHT = 168f;
    public const float JUMP_TIME = 0.25f;

    public const string ASSETBUNDLE_NAME = "event_cycling_ui_{0}";

    public const int UNIT_NUM = 5;
    public const int PLAYER_HALF_SIZE = 47;
}
