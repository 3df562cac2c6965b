/*
 * Builds the fixed nine-defender arrangement for catch animation 4 and returns it inside a new
 * line setting. The steps match the other double-play formations in this set: movers are appended
 * to one pattern in position order, then numbered and given poses, directions and move durations.
 * Here second base takes GoroCatchPose. First base, second base, shortstop and right field sit at
 * offsets that differ from formation 3. Every call builds fresh objects, and nothing is stored
 * between calls.
 */
using UnityEngine;

/// <summary>
/// 2塁でゲッツー（キャッチャー→塁間に走り→３塁待機→3塁へ）
/// </summary>
public class LineWorkDoublePlayBase4_4
{
    /// <summary>
    ///  ライン情報の取得
    /// </summary>
    /// <returns></returns>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting LineSetting = new GameDefenderMoveController._lineSetting();
        // The movers list and LineSetting.animationPattern must already exist after construction,
        // since both are added to without being created here.
        GameDefenderMoveController._animationPattern animetionPattern = new GameDefenderMoveController._animationPattern();
        // Set to 4, matching the class suffix; catchSoundShowTime stays at the 0.5 used by every
        // formation in this set.
        animetionPattern.catchAnimationNumber = 4;
        animetionPattern.catchSoundShowTime = 0.5f;

        //pichar
        GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
        mover1.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
        mover1.scale = new Vector3(0.45f, 0.45f, 0f);
        // The order of the Add calls defines list order: index 0 is the mover numbered 1, and
        // index 8 is the mover numbered 9.
        animetionPattern.movers.Add(mover1);

        //catcher
        GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
        mover2.relativePosition = new Vector3(38f, 85f, 0f);
        mover2.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover2);


        //1Base
        GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
        // First base uses (54.70, -73.00), the same offset as in formations 5 and 6.
        mover3.relativePosition = new Vector3(54.70f, -73.00f, 0f);
        mover3.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover3);

        //2Base
        GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
        // Second base differs from the other double-play formations both in its offset (-18.3,
        // -19.35) and in its scale of 0.37 instead of 0.35.
        mover4.relativePosition = new Vector3(-18.3f, -19.35f, 0f);
        mover4.scale = new Vector3(0.37f, 0.37f, 0f);
        animetionPattern.movers.Add(mover4);

        //3Base
        GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
        mover5.relativePosition = new Vector3(-53.85f, -13.7f, 0f);
        mover5.scale = new Vector3(0.4f, 0.4f, 0f);
        animetionPattern.movers.Add(mover5);

        //SS
        GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
        // The shortstop gets a nonzero offset (68, 8.05) here, whereas formation 3 leaves it at
        // zero.
        mover6.relativePosition = new Vector3(68, 8.05f, 0f);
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
        // Right field moves to (-42.2, -18.25) at scale 0.34, while left and center field keep
        // zero offsets.
        mover9.relativePosition = new Vector3(-42.2f, -18.25f, 0f);
        mover9.scale = new Vector3(0.34f, 0.34f, 0f);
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

        // The catcher is the only mover with runAnimationName set.
        mover2.runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString();


        mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover2.animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString();
        mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        // GoroCatchPose goes to second base here, the mover whose offset and scale changed; every
        // other mover except the catcher uses Crouth.
        mover4.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
        mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();


        // Facing directions are identical to formation 3: the catcher faces BackRight, third base,
        // shortstop and left field face FrontRight, and the rest face FrontLeft.
        mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
        mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
        mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // Durations span 0.1 to 0.4. Five movers share 0.3, so only the pitcher, catcher, left
        // field and center field differ.
        mover1.moveDuration = 0.1f;
        mover2.moveDuration = 0.4f;

        mover3.moveDuration = 0.3f;
        mover4.moveDuration = 0.30f;
        mover5.moveDuration = 0.3f;
        mover6.moveDuration = 0.3f;
        mover7.moveDuration = 0.1f;
        mover8.moveDuration = 0.2f;
        mover9.moveDuration = 0.3f;

        // The pattern is attached last, once all nine movers hold their final values.
        LineSetting.animationPattern.Add(animetionPattern);

        return LineSetting;
    }
}
