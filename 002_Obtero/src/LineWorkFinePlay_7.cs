/*
 * Builds the fixed nine-defender arrangement for catch animation 7 and returns it in a new line
 * setting. The construction order matches the double-play classes: nine movers go into one pattern
 * in position order, and their fields are filled in afterwards. Here no mover gets a run
 * animation, and all movers except shortstop, left field and center field start from DefenceStand.
 * Only third base, shortstop, left field and center field have nonzero offsets. Each call creates
 * fresh objects.
 */
using UnityEngine;

public class LineWorkFinePlay_7
{
    /// <summary>
    ///  ライン情報の取得
    /// </summary>
    /// <returns></returns>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting LineSetting = new GameDefenderMoveController._lineSetting();
        // The movers list and LineSetting.animationPattern must exist after construction, since
        // both are added to without being created here.
        GameDefenderMoveController._animationPattern animetionPattern = new GameDefenderMoveController._animationPattern();
        // 7 matches the class suffix; the 0.5 sound time is shared with the other formations.
        animetionPattern.catchAnimationNumber = 7;
        animetionPattern.catchSoundShowTime = 0.5f;

        //pichar
        GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
        mover1.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
        mover1.scale = new Vector3(0.45f, 0.45f, 0f);
        // The mover added at index i later receives positionNumber i + 1, so the pitcher is index
        // 0.
        animetionPattern.movers.Add(mover1);

        //catcher
        GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
        // The catcher has no offset here, unlike the double-play formations, which place it at
        // (38, 85).
        mover2.relativePosition = new Vector3(0, 0, 0f);
        mover2.scale = new Vector3(0.5f, 0.5f, 0f);
        animetionPattern.movers.Add(mover2);


        //1Base
        GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
        mover3.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        // First base's scale is 0.45 here, not the 0.5 of the double-play formations.
        mover3.scale = new Vector3(0.45f, 0.45f, 0f);
        animetionPattern.movers.Add(mover3);

        //2Base
        GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
        mover4.relativePosition = new Vector3(0.0f, 0.0f, 0f);
        mover4.scale = new Vector3(0.37f, 0.37f, 0f);
        animetionPattern.movers.Add(mover4);

        //3Base
        GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
        // Third base's x of -0.7 is a slight shift; most of its offset is the 24.15 on y.
        mover5.relativePosition = new Vector3(-0.7f, 24.15f, 0f);
        mover5.scale = new Vector3(0.37f, 0.37f, 0f);
        animetionPattern.movers.Add(mover5);

        //SS
        GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
        // The shortstop's offset (-81.35, 60.9) is the largest in this formation.
        mover6.relativePosition = new Vector3(-81.35f, 60.9f, 0f);
        mover6.scale = new Vector3(0.29f, 0.29f, 0f);
        animetionPattern.movers.Add(mover6);

        //LeftFielder
        GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
        // Left field gets the smallest scale in this method, 0.2.
        mover7.relativePosition = new Vector3(-42.5f, 69.2f, 0f);
        mover7.scale = new Vector3(0.2f, 0.2f, 0f);
        animetionPattern.movers.Add(mover7);

        //CenterFielder
        GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
        mover8.relativePosition = new Vector3(-70.9f, 8.05f, 0f);
        mover8.scale = new Vector3(0.24f, 0.24f, 0f);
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


        // No runAnimationName is assigned to any mover in this method, so each mover keeps
        // whatever value the type gives by default.
        mover1.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover3.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover4.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover5.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        mover6.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        // Left field is the only mover with JumpCatch; shortstop and center field use
        // RunGloveLeftPose.
        mover7.animationName = PlayerAvatarAnimation.AnimationName.JumpCatch.ToString();
        mover8.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        mover9.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();

        // Every direction is BackRight or BackLeft; the catcher, shortstop, left field, center
        // field and right field face BackLeft.
        mover1.direction = BaseAvatarAnimation.Direction.BackRight;
        mover2.direction = BaseAvatarAnimation.Direction.BackLeft;
        mover3.direction = BaseAvatarAnimation.Direction.BackRight;
        mover4.direction = BaseAvatarAnimation.Direction.BackRight;
        mover5.direction = BaseAvatarAnimation.Direction.BackRight;
        mover6.direction = BaseAvatarAnimation.Direction.BackLeft;
        mover7.direction = BaseAvatarAnimation.Direction.BackLeft;
        mover8.direction = BaseAvatarAnimation.Direction.BackLeft;
        mover9.direction = BaseAvatarAnimation.Direction.BackLeft;

        // The shortstop and left field share the longest duration, 0.9, with center field next at
        // 0.6; the double-play formations never exceed 0.4.
        mover1.moveDuration = 0.1f;
        mover2.moveDuration = 0.1f;
        mover3.moveDuration = 0.35f;
        mover4.moveDuration = 0.4f;
        mover5.moveDuration = 0.3f;
        mover6.moveDuration = 0.9f;
        mover7.moveDuration = 0.9f;
        mover8.moveDuration = 0.6f;
        mover9.moveDuration = 0.1f;

        // The pattern is attached last, after all mover fields are set.
        LineSetting.animationPattern.Add(animetionPattern);

        return LineSetting;
    }
}
