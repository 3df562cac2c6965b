/*
 * Builds the fixed nine-defender arrangement for catch animation 5 and hands it back in a new line
 * setting. One animation pattern is filled with nine movers in position order, and their numbers,
 * poses, directions and move durations are assigned afterwards. Compared with formations 3 and 4,
 * third base and shortstop are relocated, and left field rather than right field gets a nonzero
 * offset. No state survives between calls; each call allocates its own objects.
 */
using UnityEngine;

/// <summary>
/// 2塁でゲッツー（キャッチャー→塁間に走り→サード側待機→サードへ）
/// </summary>
public class LineWorkDoublePlayBase4_5
{
    /// <summary>
    ///  ライン情報の取得
    /// </summary>
    /// <returns></returns>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting LineSetting = new GameDefenderMoveController._lineSetting();
        // Both the pattern's movers list and the setting's animationPattern list are used without
        // being created here, so their constructors must provide them or Add throws
        // NullReferenceException.
        GameDefenderMoveController._animationPattern animetionPattern = new GameDefenderMoveController._animationPattern();
        // 5 matches the class suffix; the 0.5 sound time below is shared by all six formations in
        // this set.
        animetionPattern.catchAnimationNumber = 5;
        animetionPattern.catchSoundShowTime = 0.5f;

        //pichar
        GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
        mover1.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
        mover1.scale = new Vector3(0.45f, 0.45f, 0f);
        // List order follows the Add order, so the pitcher is index 0 and right field is index 8.
        animetionPattern.movers.Add(mover1);

        //catcher
        GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
        mover2.relativePosition = new Vector3(38f, 85f, 0f);
        mover2.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover2);


        //1Base
        GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
        // First base reuses (54.70, -73.00) from formations 4 and 6.
        mover3.relativePosition = new Vector3(54.70f, -73.00f, 0f);
        mover3.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover3);

        //2Base
        GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
        // Second base returns to formation 3's offset (-18.15, 11.65) and scale 0.35.
        mover4.relativePosition = new Vector3(-18.15f, 11.65f, 0f);
        mover4.scale = new Vector3(0.35f, 0.35f, 0f);
        animetionPattern.movers.Add(mover4);

        //3Base
        GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
        // Third base is moved to (-21.25, -52.6); formations 3 and 4 keep it at (-53.85, -13.7).
        mover5.relativePosition = new Vector3(-21.25f, -52.6f, 0f);
        mover5.scale = new Vector3(0.4f, 0.4f, 0f);
        animetionPattern.movers.Add(mover5);

        //SS
        GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
        // The shortstop has the largest x offset here, -93.35, and a scale of 0.35 rather than the
        // 0.3 used in formations 3 and 4.
        mover6.relativePosition = new Vector3(-93.35f, -7.05f, 0f);
        mover6.scale = new Vector3(0.35f, 0.35f, 0f);
        animetionPattern.movers.Add(mover6);

        //LeftFielder
        GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
        // Left field gets (-24.3, -26.95) at scale 0.3; center and right field stay at zero
        // offset.
        mover7.relativePosition = new Vector3(-24.3f, -26.95f, 0f);
        mover7.scale = new Vector3(0.3f, 0.3f, 0f);
        animetionPattern.movers.Add(mover7);

        //CenterFielder
        GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
        mover8.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        mover8.scale = new Vector3(0.25f, 0.25f, 0f);
        animetionPattern.movers.Add(mover8);

        //RightFielder
        GameDefenderMoveController._moverSetting mover9 = new GameDefenderMoveController._moverSetting();
        mover9.relativePosition = new Vector3(0.0f, 0.0f, 0f);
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

        // The catcher alone receives a run animation name.
        mover2.runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString();


        mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover2.animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString();
        mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        // Third base, whose offset changed above, is the mover with GoroCatchPose.
        mover5.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
        mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();


        mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        // Only in this formation does the shortstop face FrontLeft; the catcher still faces
        // BackRight.
        mover6.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // Durations span 0.1 to 0.4. Compared with formation 4, right field drops to 0.1 and
        // second base to 0.2.
        mover1.moveDuration = 0.1f;
        mover2.moveDuration = 0.4f;
        mover3.moveDuration = 0.3f;
        mover4.moveDuration = 0.2f;
        mover5.moveDuration = 0.3f;
        mover6.moveDuration = 0.3f;
        mover7.moveDuration = 0.3f;
        mover8.moveDuration = 0.2f;
        mover9.moveDuration = 0.1f;

        // The pattern is attached last, after every mover field has been assigned.
        LineSetting.animationPattern.Add(animetionPattern);

        return LineSetting;
    }
}
