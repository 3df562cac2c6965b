/*
 * Builds the fixed nine-defender arrangement for catch animation 6 and returns it in a new line
 * setting. It follows the same sequence as the other double-play formations: one pattern, nine
 * movers appended in position order, then numbers, poses, directions and durations. The shortstop
 * takes GoroCatchPose, and third base and left field are moved to positive x offsets. Each call
 * creates fresh objects, and nothing is kept between calls.
 */
using UnityEngine;

/// <summary>
/// 2塁でゲッツー（キャッチャー→塁間に走り→１塁側待機→１塁へ）
/// </summary>
public class LineWorkDoublePlayBase4_6
{
    /// <summary>
    ///  ライン情報の取得
    /// </summary>
    /// <returns></returns>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting LineSetting = new GameDefenderMoveController._lineSetting();
        // The movers list and LineSetting.animationPattern are added to without being created
        // here, so the constructors must initialise them.
        GameDefenderMoveController._animationPattern animetionPattern = new GameDefenderMoveController._animationPattern();
        // 6 matches the class suffix; the 0.5 sound time is the same in every formation of this
        // set.
        animetionPattern.catchAnimationNumber = 6;
        animetionPattern.catchSoundShowTime = 0.5f;

        //pichar
        GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
        mover1.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
        mover1.scale = new Vector3(0.45f, 0.45f, 0f);
        // Add order fixes list order: index 5 holds the shortstop, which later gets positionNumber
        // 6.
        animetionPattern.movers.Add(mover1);

        //catcher
        GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
        mover2.relativePosition = new Vector3(38f, 85f, 0f);
        mover2.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover2);


        //1Base
        GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
        // First base keeps the (54.70, -73.00) offset also used in formations 4 and 5.
        mover3.relativePosition = new Vector3(54.70f, -73.00f, 0f);
        mover3.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover3);

        //2Base
        GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
        // Second base sits at (-17.20, 12.90), close to but not equal to formation 3's (-18.15,
        // 11.65).
        mover4.relativePosition = new Vector3(-17.20f, 12.90f, 0f);
        mover4.scale = new Vector3(0.35f, 0.35f, 0f);
        animetionPattern.movers.Add(mover4);

        //3Base
        GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
        // Third base moves to positive x, (36.3, 11.95), with scale 0.36; in formations 3 to 5 its
        // x offset is negative.
        mover5.relativePosition = new Vector3(36.3f, 11.95f, 0f);
        mover5.scale = new Vector3(0.36f, 0.36f, 0f);
        animetionPattern.movers.Add(mover5);

        //SS
        GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
        // The shortstop is offset to (-28.5, -54.6), and its scale of 0.38 is the largest among
        // the movers numbered 4 to 9.
        mover6.relativePosition = new Vector3(-28.5f, -54.6f, 0f);
        mover6.scale = new Vector3(0.38f, 0.38f, 0f);
        animetionPattern.movers.Add(mover6);

        //LeftFielder
        GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
        // Left field is shifted to (58.1, -20.9) at scale 0.29; center and right field keep zero
        // offsets.
        mover7.relativePosition = new Vector3(58.1f, -20.9f, 0f);
        mover7.scale = new Vector3(0.29f, 0.29f, 0f);
        animetionPattern.movers.Add(mover7);

        //CenterFielder
        GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
        mover8.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        mover8.scale = new Vector3(0.25f, 0.25f, 0f);
        animetionPattern.movers.Add(mover8);

        //RightFielder
        GameDefenderMoveController._moverSetting mover9 = new GameDefenderMoveController._moverSetting();
        mover9.relativePosition = new Vector3(0f, 0f, 0f);
        mover9.scale = new Vector3(0.3f, 0.3f, 0f);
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

        // The catcher is the only mover given a run animation.
        mover2.runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString();


        mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover2.animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString();
        mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        // The shortstop is the one mover with GoroCatchPose in this formation.
        mover6.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
        mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();


        // Directions repeat formations 3 and 4 exactly; only formation 5 turns the shortstop
        // FrontLeft.
        mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // Durations match formation 5 except third base, which has 0.25 instead of 0.3.
        mover1.moveDuration = 0.1f;
        mover2.moveDuration = 0.4f;
        mover3.moveDuration = 0.3f;
        mover4.moveDuration = 0.2f;
        mover5.moveDuration =0.25f;
        mover6.moveDuration = 0.3f;
        mover7.moveDuration = 0.3f;
        mover8.moveDuration = 0.2f;
        mover9.moveDuration = 0.1f;

        // The pattern is attached last, once all movers are fully set.
        LineSetting.animationPattern.Add(animetionPattern);

        return LineSetting;
    }
}
