
/// <summary>
/// 集団飛び A9
/// </summary>
public class LineWorkFly_9
{

    /// <summary>
    /// 集団フライの攻め 左から４番目で捕球
    /// </summary>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        // Builds a new _lineSetting on each call from literal values only; the method takes no
        // input and reads no shared state.
        GameDefenderMoveController._lineSetting setting = new GameDefenderMoveController._lineSetting();

        // This is the only pattern in the setting. Its catchAnimationNumber of 9 follows the class
        // suffix, as the LineWorkFly_7 and _8 builders use 7 and 8.
        GameDefenderMoveController._animationPattern pat_1 = new GameDefenderMoveController._animationPattern();
        pat_1.catchAnimationNumber = 9;
        pat_1.catchSoundShowTime = 0.5f;
        // Movers are added Mover1 to Mover9, so list index i holds the mover later given
        // positionNumber i + 1. Every scale keeps x equal to y and z at 0.
        GameDefenderMoveController._moverSetting pat1_Mover1 = new GameDefenderMoveController._moverSetting();
        // Movers 1, 7 and 8 have zero offsets, and all three get the shortest duration, 0.1f.
        pat1_Mover1.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover1.scale = new UnityEngine.Vector3(0.44999695f, 0.44999695f, 0);
        pat_1.movers.Add(pat1_Mover1);
        GameDefenderMoveController._moverSetting pat1_Mover2 = new GameDefenderMoveController._moverSetting();
        // Movers 2, 3 and 5 repeat the offsets and scales used in LineWorkFly_7 and _8.
        pat1_Mover2.relativePosition = new UnityEngine.Vector3(16, 56, 0);
        pat1_Mover2.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover2);
        GameDefenderMoveController._moverSetting pat1_Mover3 = new GameDefenderMoveController._moverSetting();
        pat1_Mover3.relativePosition = new UnityEngine.Vector3(58.7f, -46.5f, 0);
        pat1_Mover3.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover3);
        GameDefenderMoveController._moverSetting pat1_Mover4 = new GameDefenderMoveController._moverSetting();
        // Mover4, at (56.9, 22.7), is the only mover in this pattern given RunGloveLeftPose and a
        // BackRight facing besides Mover2.
        pat1_Mover4.relativePosition = new UnityEngine.Vector3(56.9f, 22.7f, 0);
        pat1_Mover4.scale = new UnityEngine.Vector3(0.33999634f, 0.33999634f, 0);
        pat_1.movers.Add(pat1_Mover4);
        GameDefenderMoveController._moverSetting pat1_Mover5 = new GameDefenderMoveController._moverSetting();
        pat1_Mover5.relativePosition = new UnityEngine.Vector3(-53.85f, -13.7f, 0);
        pat1_Mover5.scale = new UnityEngine.Vector3(0.3999939f, 0.3999939f, 0);
        pat_1.movers.Add(pat1_Mover5);
        GameDefenderMoveController._moverSetting pat1_Mover6 = new GameDefenderMoveController._moverSetting();
        pat1_Mover6.relativePosition = new UnityEngine.Vector3(75.3f, 18, 0);
        pat1_Mover6.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0);
        pat_1.movers.Add(pat1_Mover6);
        GameDefenderMoveController._moverSetting pat1_Mover7 = new GameDefenderMoveController._moverSetting();
        pat1_Mover7.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover7.scale = new UnityEngine.Vector3(0.27999878f, 0.27999878f, 0);
        pat_1.movers.Add(pat1_Mover7);
        GameDefenderMoveController._moverSetting pat1_Mover8 = new GameDefenderMoveController._moverSetting();
        pat1_Mover8.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover8.scale = new UnityEngine.Vector3(0.25f, 0.25f, 0);
        pat_1.movers.Add(pat1_Mover8);
        GameDefenderMoveController._moverSetting pat1_Mover9 = new GameDefenderMoveController._moverSetting();
        // Mover9, at (7.5, -0.5), is the one mover given FlyCatchPose below.
        pat1_Mover9.relativePosition = new UnityEngine.Vector3(7.5f, -0.5f, 0);
        pat1_Mover9.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0);
        pat_1.movers.Add(pat1_Mover9);

        // Position numbers run 1 to 9 with no gaps or repeats, matching the order of the Add
        // calls.
        pat1_Mover1.positionNumber = 1;
        pat1_Mover2.positionNumber = 2;
        pat1_Mover3.positionNumber = 3;
        pat1_Mover4.positionNumber = 4;
        pat1_Mover5.positionNumber = 5;
        pat1_Mover6.positionNumber = 6;
        pat1_Mover7.positionNumber = 7;
        pat1_Mover8.positionNumber = 8;
        pat1_Mover9.positionNumber = 9;


        // As in the other LineWorkFly builders, Mover2 is the only mover that gets a
        // runAnimationName.
        pat1_Mover2.runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString();

        // Names come from AnimationName members via ToString. Movers 1, 3, 5, 6, 7 and 8 use
        // Crouth, Mover2 uses CrouchCatcher, Mover4 uses RunGloveLeftPose, and Mover9 uses
        // FlyCatchPose.
        pat1_Mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover2.animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString();
        pat1_Mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover4.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover9.animationName = PlayerAvatarAnimation.AnimationName.FlyCatchPose.ToString();

        // Movers 2 and 4 face BackRight, Movers 5, 6 and 7 face FrontRight, and Movers 1, 3, 8 and
        // 9 face FrontLeft.
        pat1_Mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover4.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        pat1_Mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
        pat1_Mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
        pat1_Mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // Mover9, the FlyCatchPose mover, alone has the longest duration, 0.5f. Movers 2, 4 and 6
        // take 0.4f.
        pat1_Mover1.moveDuration = 0.1f;
        pat1_Mover2.moveDuration = 0.4f;
        pat1_Mover3.moveDuration = 0.3f;
        pat1_Mover4.moveDuration = 0.4f;
        pat1_Mover5.moveDuration = 0.3f;
        pat1_Mover6.moveDuration = 0.4f;
        pat1_Mover7.moveDuration = 0.1f;
        pat1_Mover8.moveDuration = 0.1f;
        pat1_Mover9.moveDuration = 0.5f;

        // The returned setting holds only this pattern.
        setting.animationPattern.Add(pat_1);
        return setting;
    }
}
