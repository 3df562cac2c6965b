/*
 * Builds a fixed arrangement of nine defenders for one play and returns it wrapped in a new
 * GameDefenderMoveController line setting. A single animation pattern receives nine mover entries
 * in position order. Each entry then gets its position number, pose, facing direction and move
 * duration. Each call allocates every object anew, so a caller may modify the result without
 * affecting later calls.
 */
using UnityEngine;

/// <summary>
/// 2塁でゲッツー（キャッチャー→塁間に走り→塁間待機→2塁へ）
/// </summary>
public class LineWorkDoublePlayBase4_3
{
    /// <summary>
    ///  ライン情報の取得
    /// </summary>
    /// <returns></returns>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting LineSetting = new GameDefenderMoveController._lineSetting();
        // Neither the movers list nor LineSetting.animationPattern is created here, so both
        // constructors must initialise them or the Add calls below throw NullReferenceException.
        GameDefenderMoveController._animationPattern animetionPattern = new GameDefenderMoveController._animationPattern();
        // The catch animation number equals the class suffix, 3; the sibling LineWork classes in
        // this set use 4 through 8 the same way.
        animetionPattern.catchAnimationNumber = 3;
        animetionPattern.catchSoundShowTime = 0.5f;

        //pichar
        GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
        // A zero vector means no offset from whatever point relativePosition is measured against;
        // movers 6, 7 and 8 also use it here.
        mover1.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
        // In every scale in this method x equals y and z is 0.
        mover1.scale = new Vector3(0.45f, 0.45f, 0f);
        // Movers are added in position order, so list index i holds the mover that later gets
        // positionNumber i + 1; for example, index 1 is the catcher with number 2.
        animetionPattern.movers.Add(mover1);

        //catcher
        GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
        mover2.relativePosition = new Vector3(38f, 85f, 0f);
        mover2.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover2);


        //1Base
        GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
        // First base sits at (-10.1, -5.5) only in this formation; the other three double-play
        // formations use (54.70, -73.00).
        mover3.relativePosition = new Vector3(-10.1f, -5.5f, 0f);
        mover3.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover3);

        //2Base
        GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
        mover4.relativePosition = new Vector3(-18.15f, 11.65f, 0f);
        mover4.scale = new Vector3(0.35f, 0.35f, 0f);
        animetionPattern.movers.Add(mover4);

        //3Base
        GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
        mover5.relativePosition = new Vector3(-53.85f, -13.7f, 0f);
        mover5.scale = new Vector3(0.4f, 0.4f, 0f);
        animetionPattern.movers.Add(mover5);

        //SS
        GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
        mover6.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        mover6.scale = new Vector3(0.3f, 0.3f, 0f);
        animetionPattern.movers.Add(mover6);

        //LeftFielder
        GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
        mover7.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        mover7.scale = new Vector3(0.28f, 0.28f, 0f);
        animetionPattern.movers.Add(mover7);

        //CenterFielder
        GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
        mover8.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        mover8.scale = new Vector3(0.25f, 0.25f, 0f);
        animetionPattern.movers.Add(mover8);

        //RightFielder
        GameDefenderMoveController._moverSetting mover9 = new GameDefenderMoveController._moverSetting();
        mover9.relativePosition = new Vector3(29.75f, -61.55f, 0f);
        mover9.scale = new Vector3(0.35f, 0.35f, 0f);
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

        // The catcher is the only mover given a run animation name in this method.
        mover2.runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString();


        mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover2.animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString();
        // First base is the one mover with GoroCatchPose; the catcher uses CrouchCatcher and every
        // other mover Crouth.
        mover3.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
        mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();


        // The catcher alone faces BackRight; third base, shortstop and left field face FrontRight,
        // and the rest face FrontLeft.
        mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // Durations run from 0.1 to 0.4: the catcher's 0.4 is the largest, then first base at 0.35
        // and second base at 0.30.
        mover1.moveDuration = 0.1f;
        mover2.moveDuration = 0.4f;
        mover3.moveDuration = 0.35f;
        mover4.moveDuration = 0.30f;
        mover5.moveDuration = 0.2f;
        mover6.moveDuration = 0.2f;
        mover7.moveDuration = 0.1f;
        mover8.moveDuration = 0.1f;
        mover9.moveDuration = 0.3f;

        // The setting carries just this one pattern, attached once all nine movers are configured.
        LineSetting.animationPattern.Add(animetionPattern);

        return LineSetting;
    }
}
