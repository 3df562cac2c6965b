/*
 * Builds a fixed line setting for the defender move controller: one animation pattern whose nine
 * movers each get a relative position, an equal x/y scale, a defensive position number, an
 * animation name, a facing direction and a move duration. Every value is a literal, so each call
 * returns a new object holding the same data, and nothing is shared between calls. The movers are
 * appended in position-number order, and their remaining fields are set afterwards through the
 * same locals.
 */
using At.Pkgs.Logging;

public class LineWorkHomerun_9
{
    /// <summary>
    /// Takes no input and has no branches; the whole result comes from the literals below.
    /// </summary>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting();

        #region 1
        #region 守備

        #region ピッチャー(捕球1)別れ

        GameDefenderMoveController._animationPattern p1 = new GameDefenderMoveController._animationPattern();
        #region
        // The pattern plays catch animation 0 and sets its catch sound time to 0.5; both apply to
        // the pattern as a whole rather than to a single mover.
        p1.catchAnimationNumber = 0;
        p1.catchSoundShowTime = 0.5f;
        #endregion
        GameDefenderMoveController._moverSetting m1_1 = new GameDefenderMoveController._moverSetting();
        {
            m1_1.relativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
            // Every mover uses the same value for x and y with z left at 0, so each scale is a
            // flat, uniform 2D size; values range from 0.26 (movers 8 and 9) up to 0.5 (mover 2).
            m1_1.scale = new UnityEngine.Vector3(0.44999695f, 0.44999695f, 0f);
        }
        p1.movers.Add(m1_1);

        #region キャッチャー（捕球2球目）
        GameDefenderMoveController._moverSetting m1_2 = new GameDefenderMoveController._moverSetting();
        {
            m1_2.relativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
            m1_2.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0f);
        }
        p1.movers.Add(m1_2);
        #endregion

        #region ファースト
        GameDefenderMoveController._moverSetting m1_3 = new GameDefenderMoveController._moverSetting();
        {
            // Four movers (positions 1, 2, 5 and 7) keep a zero offset; this one and positions 4,
            // 6, 8 and 9 carry a nonzero x/y offset with z always 0.
            m1_3.relativePosition = new UnityEngine.Vector3(5.05f, 29.85f, 0f);
            m1_3.scale = new UnityEngine.Vector3(0.43998718f, 0.43998718f, 0f);
        }
        p1.movers.Add(m1_3);
        #endregion

        #region セカンド
        GameDefenderMoveController._moverSetting m1_4 = new GameDefenderMoveController._moverSetting();
        {
            m1_4.relativePosition = new UnityEngine.Vector3(56.15f, 51.7f, 0f);
            m1_4.scale = new UnityEngine.Vector3(0.33999634f, 0.33999634f, 0f);
        }
        p1.movers.Add(m1_4);
        #endregion

        #region サード
        GameDefenderMoveController._moverSetting m1_5 = new GameDefenderMoveController._moverSetting();
        {
            m1_5.relativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
            m1_5.scale = new UnityEngine.Vector3(0.36999512f, 0.36999512f, 0f);
        }
        p1.movers.Add(m1_5);
        #endregion

        #region ショート
        GameDefenderMoveController._moverSetting m1_6 = new GameDefenderMoveController._moverSetting();
        {
            m1_6.relativePosition = new UnityEngine.Vector3(23f, 6f, 0f);
            m1_6.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0f);
        }
        p1.movers.Add(m1_6);
        #endregion

        #region レフト
        GameDefenderMoveController._moverSetting m1_7 = new GameDefenderMoveController._moverSetting();
        {
            m1_7.relativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
            m1_7.scale = new UnityEngine.Vector3(0.27999878f, 0.27999878f, 0f);
        }
        p1.movers.Add(m1_7);
        #endregion

        #region センター
        GameDefenderMoveController._moverSetting m1_8 = new GameDefenderMoveController._moverSetting();
        {
            m1_8.relativePosition = new UnityEngine.Vector3(74.95f, 4.35f, 0f);
            m1_8.scale = new UnityEngine.Vector3(0.2599945f, 0.2599945f, 0f);
        }
        p1.movers.Add(m1_8);
        #endregion

        #region ライト
        GameDefenderMoveController._moverSetting m1_9 = new GameDefenderMoveController._moverSetting();
        {
            m1_9.relativePosition = new UnityEngine.Vector3(37.25f, 100.55f, 0f);
            m1_9.scale = new UnityEngine.Vector3(0.2599945f, 0.2599945f, 0f);
        }
        p1.movers.Add(m1_9);
        #endregion
        #endregion

        #region 守備位置番号
        // Numbers run 1 to 9 in the same order the movers were added, so list index i holds
        // position number i + 1, for example index 2 is mover 3.
        m1_1.positionNumber = 1;
        m1_2.positionNumber = 2;
        m1_3.positionNumber = 3;
        m1_4.positionNumber = 4;
        m1_5.positionNumber = 5;
        m1_6.positionNumber = 6;
        m1_7.positionNumber = 7;
        m1_8.positionNumber = 8;
        m1_9.positionNumber = 9;
        #endregion

        #region アニメーションを付け替える
        // Movers 4, 8 and 9 get RunGloveLeftPose; the other six get DefenceStand, stored as the
        // enum member's name string.
        m1_1.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        m1_2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        m1_3.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        m1_4.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        m1_5.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        m1_6.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        m1_7.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        m1_8.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        m1_9.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        #endregion

        // Every mover faces BackRight except mover 3, which faces BackLeft.
        m1_1.direction = BaseAvatarAnimation.Direction.BackRight;
        m1_2.direction = BaseAvatarAnimation.Direction.BackRight;
        m1_3.direction = BaseAvatarAnimation.Direction.BackLeft;
        m1_4.direction = BaseAvatarAnimation.Direction.BackRight;
        m1_5.direction = BaseAvatarAnimation.Direction.BackRight;
        m1_6.direction = BaseAvatarAnimation.Direction.BackRight;
        m1_7.direction = BaseAvatarAnimation.Direction.BackRight;
        m1_8.direction = BaseAvatarAnimation.Direction.BackRight;
        m1_9.direction = BaseAvatarAnimation.Direction.BackRight;

        #region 動く秒数
        // Durations, in seconds per the region label, run from 0.1 up to 0.8 for mover 9; movers 4
        // (0.6) and 6 (0.5) are the next longest.
        m1_1.moveDuration = 0.1f;
        m1_2.moveDuration = 0.1f;
        m1_3.moveDuration = 0.3f;
        m1_4.moveDuration = 0.6f;
        m1_5.moveDuration = 0.3f;
        m1_6.moveDuration = 0.5f;
        m1_7.moveDuration = 0.1f;
        m1_8.moveDuration = 0.1f;
        m1_9.moveDuration = 0.8f;
        #endregion


        #endregion

        // This is the only pattern added, so the returned setting holds exactly one animation
        // pattern.
        lineSetting.animationPattern.Add(p1);

        #endregion





    // Callers receive the fully populated object; no further setup step is needed before it is
    // used.
    return lineSetting;



    }
}
