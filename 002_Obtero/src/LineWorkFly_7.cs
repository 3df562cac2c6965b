
/// <summary>
/// 集団飛び A7
/// </summary>
public class LineWorkFly_7
{

    /// <summary>
    /// 集団フライの攻め 左から２番目で捕球
    /// </summary>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        // Builds a new _lineSetting on each call from literal values only; the method takes no
        // input and reads no shared state.
        GameDefenderMoveController._lineSetting setting = new GameDefenderMoveController._lineSetting();

        // This is the only pattern in the setting. Its catchAnimationNumber of 7 matches the class
        // suffix, just as LineWorkFly_8 and _9 use 8 and 9, while both LineWorkHitDoubleTriple
        // builders use 0.
        GameDefenderMoveController._animationPattern pat_1 = new GameDefenderMoveController._animationPattern();
        pat_1.catchAnimationNumber = 7;
        pat_1.catchSoundShowTime = 0.5f;
        // Movers are added in order Mover1 to Mover9, so list index i holds the mover later given
        // positionNumber i + 1; for example, index 6 is Mover7. Every scale keeps x equal to y and
        // z at 0.
        GameDefenderMoveController._moverSetting pat1_Mover1 = new GameDefenderMoveController._moverSetting();
        // Mover1 and Mover9 both have a zero offset, and both also get the shortest moveDuration,
        // 0.1f.
        pat1_Mover1.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover1.scale = new UnityEngine.Vector3(0.44999695f, 0.44999695f, 0);
        pat_1.movers.Add(pat1_Mover1);
        GameDefenderMoveController._moverSetting pat1_Mover2 = new GameDefenderMoveController._moverSetting();
        // Movers 2, 3 and 5 have the same offsets and scales in LineWorkFly_7, _8 and _9, so
        // editing one here makes the three files differ.
        pat1_Mover2.relativePosition = new UnityEngine.Vector3(16, 56, 0);
        pat1_Mover2.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover2);
        GameDefenderMoveController._moverSetting pat1_Mover3 = new GameDefenderMoveController._moverSetting();
        pat1_Mover3.relativePosition = new UnityEngine.Vector3(58.7f, -46.5f, 0);
        pat1_Mover3.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover3);
        GameDefenderMoveController._moverSetting pat1_Mover4 = new GameDefenderMoveController._moverSetting();
        pat1_Mover4.relativePosition = new UnityEngine.Vector3(-18.15f, 11.65f, 0);
        pat1_Mover4.scale = new UnityEngine.Vector3(0.34999084f, 0.34999084f, 0);
        pat_1.movers.Add(pat1_Mover4);
        GameDefenderMoveController._moverSetting pat1_Mover5 = new GameDefenderMoveController._moverSetting();
        pat1_Mover5.relativePosition = new UnityEngine.Vector3(-53.85f, -13.7f, 0);
        pat1_Mover5.scale = new UnityEngine.Vector3(0.3999939f, 0.3999939f, 0);
        pat_1.movers.Add(pat1_Mover5);
        GameDefenderMoveController._moverSetting pat1_Mover6 = new GameDefenderMoveController._moverSetting();
        pat1_Mover6.relativePosition = new UnityEngine.Vector3(-84.5f, 38.95f, 0);
        pat1_Mover6.scale = new UnityEngine.Vector3(0.2899933f, 0.2899933f, 0);
        pat_1.movers.Add(pat1_Mover6);
        GameDefenderMoveController._moverSetting pat1_Mover7 = new GameDefenderMoveController._moverSetting();
        // Mover7 is the only mover in this pattern given FlyCatchPose below.
        pat1_Mover7.relativePosition = new UnityEngine.Vector3(-12.1f, 29.65f, 0);
        pat1_Mover7.scale = new UnityEngine.Vector3(0.2599945f, 0.2599945f, 0);
        pat_1.movers.Add(pat1_Mover7);
        GameDefenderMoveController._moverSetting pat1_Mover8 = new GameDefenderMoveController._moverSetting();
        pat1_Mover8.relativePosition = new UnityEngine.Vector3(-59, 1, 0);
        pat1_Mover8.scale = new UnityEngine.Vector3(0.25f, 0.25f, 0);
        pat_1.movers.Add(pat1_Mover8);
        GameDefenderMoveController._moverSetting pat1_Mover9 = new GameDefenderMoveController._moverSetting();
        pat1_Mover9.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover9.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0);
        pat_1.movers.Add(pat1_Mover9);

        // Position numbers run 1 to 9 with no gaps or repeats, in the same order as the Add calls
        // above.
        pat1_Mover1.positionNumber = 1;
        pat1_Mover2.positionNumber = 2;
        pat1_Mover3.positionNumber = 3;
        pat1_Mover4.positionNumber = 4;
        pat1_Mover5.positionNumber = 5;
        pat1_Mover6.positionNumber = 6;
        pat1_Mover7.positionNumber = 7;
        pat1_Mover8.positionNumber = 8;
        pat1_Mover9.positionNumber = 9;


        // Mover2 is the only mover that gets a runAnimationName. This same line appears in all
        // three LineWorkFly builders and in neither LineWorkHitDoubleTriple builder.
        pat1_Mover2.runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString();

        // Each value is an AnimationName member's name produced by ToString, so renaming a member
        // changes the stored string. Six movers use Crouth, and one each uses CrouchCatcher,
        // RunGloveLeftPose and FlyCatchPose.
        pat1_Mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover2.animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString();
        pat1_Mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover6.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover7.animationName = PlayerAvatarAnimation.AnimationName.FlyCatchPose.ToString();
        pat1_Mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();

        // Mover2 faces BackRight, Mover6 faces BackLeft, Movers 5 and 7 face FrontRight, and the
        // other five face FrontLeft.
        pat1_Mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        pat1_Mover6.direction = BaseAvatarAnimation.Direction.BackLeft;
        pat1_Mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
        pat1_Mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // Durations range from 0.1f to 0.5f; the two longest belong to Mover7, the FlyCatchPose
        // mover, and Mover8.
        pat1_Mover1.moveDuration = 0.1f;
        pat1_Mover2.moveDuration = 0.4f;
        pat1_Mover3.moveDuration = 0.3f;
        pat1_Mover4.moveDuration = 0.3f;
        pat1_Mover5.moveDuration = 0.35f;
        pat1_Mover6.moveDuration = 0.45f;
        pat1_Mover7.moveDuration = 0.5f;
        pat1_Mover8.moveDuration = 0.5f;
        pat1_Mover9.moveDuration = 0.1f;

        // The returned setting holds just this one pattern.
        setting.animationPattern.Add(pat_1);
        return setting;
    }
}
