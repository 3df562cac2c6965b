/*
 * Holds the constants and enums that the dungeon code shares. They cover a texture folder path one
 * level above Application.dataPath, enemy and boss position offsets, enemy depth values, and the
 * enums for battle flow, animations, UI screens and server service stages. ENEMYS_OFFSET and
 * ENEMY_DEPTHS both have three entries.
 */
using UnityEngine;

public class DungeonSettings {

    public static string rootPath { get { return Application.dataPath + "/../DummyMonsterTexture/"; } }
	public static readonly Vector3 ENEMY_OFFSET = new Vector3(120, 0, 0);
	public static readonly Vector3[] ENEMYS_OFFSET = new Vector3[] { new Vector3(80, 0, 0), new Vector3(200, 100, 0), new Vector3(200, -100, 0)};
    public static readonly Vector3 KEY_BOSS_OFFSET = new Vector3(200, 800, 0);
    public static readonly Vector3 MID_BOSS_OFFSET = new Vector3(200, 20, 0);
    public static readonly int[] ENEMY_DEPTHS = { 30, 10, 50 };

    public enum OnomatopeType
    {
        Kakin,
        Bashi,
        Bishi,
    }
    public enum BattleState
    {
        Start,
        Running,
        WaitingButton,
        Attacking,
        GameOver,
        Goal,
    }
    public enum AnimationName
    {
        Attack,
        Damage,
        Die,
        Stand,
        Walk,
        BlowOff
    }
    public enum UIType
    {
        /// <summary>
        /// None is -1, so the real screens take the values 0 to 3.
        /// </summary>
        None = -1,
        Waiting,
        Battle,
        Result,
        Changing,
    }
    public enum ServiceState
    {
        Enter,
        PrepareStart,
        Start,
        PrepareRevive,
        Complete
    }

}
