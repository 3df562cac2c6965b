/*
 * Builds the fixed nine-defender arrangement for catch animation 8 and returns it in a new line
 * setting. As in formation 7, nine movers are appended to a single pattern in position order, and
 * poses, directions and durations follow. No mover gets a run animation, and every mover faces a
 * Back direction. Center field takes JumpCatch, and second base, shortstop, left field, center
 * field and right field all receive nonzero offsets. Each call allocates new objects.
 */
using UnityEngine;

public class LineWorkFinePlay_8
{
    /// <summary>
    ///  ライン情報の取得
    /// </summary>
    /// <returns></returns>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting LineSetting = new GameDefenderMoveController._lineSetting();
        // Both lists used by the Add calls must already be created by the constructors, or
        // NullReferenceException follows.
        GameDefenderMoveController._animationPattern animetionPattern = new GameDefenderMoveController._animationPattern();
        // 8 matches the class suffix; the 0.5 sound time is the same across all formations here.
        animetionPattern.catchAnimationNumber = 8;
        animetionPattern.catchSoundShowTime = 0.5f;

        //pichar
        GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
        mover1.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
        mover1.scale = new Vector3(0.45f, 0.45f, 0f);
        // Add order sets list order, so index 7 is center field, which later gets positionNumber
        // 8.
        animetionPattern.movers.Add(mover1);

        //catcher
        GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
        // The catcher stays at zero offset, as in formation 7.
        mover2.relativePosition = new Vector3(0, 0, 0f);
        mover2.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover2);


        //1Base
        GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
        mover3.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        mover3.scale = new Vector3(0.45f, 0.45f, 0f);
        animetionPattern.movers.Add(mover3);

        //2Base
        GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
        // Second base gets (-14.85, 23.85) at scale 0.34; in formation 7 it has no offset.
        mover4.relativePosition = new Vector3(-14.85f, 23.85f, 0f);
        mover4.scale = new Vector3(0.34f, 0.34f, 0f);
        animetionPattern.movers.Add(mover4);

        //3Base
        GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
        mover5.relativePosition = new Vector3(0f, 0f, 0f);
        mover5.scale = new Vector3(0.37f, 0.37f, 0f);
        animetionPattern.movers.Add(mover5);

        //SS
        GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
        // The shortstop is placed at positive x, (83.85, 82.7), the opposite side from formation
        // 7's (-81.35, 60.9).
        mover6.relativePosition = new Vector3(83.85f, 82.7f, 0f);
        mover6.scale = new Vector3(0.27f, 0.27f, 0f);
        animetionPattern.movers.Add(mover6);

        //LeftFielder
        GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
        mover7.relativePosition = new Vector3(53f, 27.4f, 0f);
        mover7.scale = new Vector3(0.28f, 0.28f, 0f);
        animetionPattern.movers.Add(mover7);

        //CenterFielder
        GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
        // Center field has the smallest scale here, 0.21.
        mover8.relativePosition = new Vector3(65.55f, 41.6f, 0f);
        mover8.scale = new Vector3(0.21f, 0.21f, 0f);
        animetionPattern.movers.Add(mover8);

        //RightFielder
        GameDefenderMoveController._moverSetting mover9 = new GameDefenderMoveController._moverSetting();
        // Right field is offset to (-18.85, 51.8), unlike formation 7, where it stays at zero.
        mover9.relativePosition = new Vector3(-18.85f, 51.8f, 0f);
        mover9.scale = new Vector3(0.28f, 0.28f, 0f);
        animetionPattern.movers.Add(mover9);

        // position,anim,dir,speed,order

        mover1.positionNumber = 1;
        mover2.positionNumber = 2;
        mover3.positionNumber = 3;
        mover4.positionNumber = 4;
        mover5.positionNumber = 5;
        mover6.positionNumber = 6;
        mover7.positionNumber = 7;
        mover8.positionNumber = 8;
        mover9.positionNumber = 9;


        // No runAnimationName is set on any mover in this method.
        mover1.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover3.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover4.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover5.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover6.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        mover7.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        // JumpCatch goes to center field here rather than to left field as in formation 7. The
        // shortstop keeps RunGloveLeftPose, and left field uses DefenceStand.
        mover8.animationName = PlayerAvatarAnimation.AnimationName.JumpCatch.ToString();
        mover9.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();


        // All directions are Back ones: first base, second base and right field face BackLeft, and
        // the rest face BackRight.
        mover1.direction = BaseAvatarAnimation.Direction.BackRight;
        mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        mover3.direction = BaseAvatarAnimation.Direction.BackLeft;
        mover4.direction = BaseAvatarAnimation.Direction.BackLeft;
        mover5.direction = BaseAvatarAnimation.Direction.BackRight;
        mover6.direction = BaseAvatarAnimation.Direction.BackRight;
        mover7.direction = BaseAvatarAnimation.Direction.BackRight;
        mover8.direction = BaseAvatarAnimation.Direction.BackRight;
        mover9.direction = BaseAvatarAnimation.Direction.BackLeft;

        // Center field's 0.9 is the longest duration, followed by second base at 0.65 and left and
        // right field at 0.6.
        mover1.moveDuration = 0.1f;
        mover2.moveDuration = 0.1f;
        mover3.moveDuration = 0.3f;
        mover4.moveDuration =0.65f;
        mover5.moveDuration = 0.3f;
        mover6.moveDuration = 0.40f;
        mover7.moveDuration = 0.6f;
        mover8.moveDuration = 0.9f;
        mover9.moveDuration = 0.6f;

        // The pattern is attached last, once every mover is fully configured.
        LineSetting.animationPattern.Add(animetionPattern);

        return LineSetting;
    }
}
