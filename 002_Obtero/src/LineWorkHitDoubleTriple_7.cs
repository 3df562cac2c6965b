
/// <summary>
/// Builds one fixed defender layout of nine movers entirely from literals. Each mover gets an
/// offset, a scale, a position number, an animation name, a facing direction and a move duration.
/// GetLineSetting creates new objects on every call and returns a _lineSetting holding that single
/// pattern, with catchAnimationNumber 0 and catchSoundShowTime 0.5f. It is assembled like the
/// LineWorkFly builders but sets no runAnimationName and uses no FlyCatchPose.
/// </summary>
public class LineWorkHitDoubleTriple_7
{

    /// <summary>
    /// Static builder with no parameters; everything in the result comes from the literals below.
    /// </summary>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting setting = new GameDefenderMoveController._lineSetting();

        // catchAnimationNumber is 0 here and in LineWorkHitDoubleTriple_8, unlike the 7, 8 and 9
        // used by the LineWorkFly builders.
        GameDefenderMoveController._animationPattern pat_1 = new GameDefenderMoveController._animationPattern();
        pat_1.catchAnimationNumber = 0;
        pat_1.catchSoundShowTime = 0.5f;
        // Movers are added Mover1 to Mover9, so list index i holds the mover later given
        // positionNumber i + 1. Every scale keeps x equal to y and z at 0.
        GameDefenderMoveController._moverSetting pat1_Mover1 = new GameDefenderMoveController._moverSetting();
        // Movers 1, 2 and 9 have zero offsets, and all three get the shortest duration, 0.1f.
        pat1_Mover1.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover1.scale = new UnityEngine.Vector3(0.44999695f, 0.44999695f, 0);
        pat_1.movers.Add(pat1_Mover1);
        GameDefenderMoveController._moverSetting pat1_Mover2 = new GameDefenderMoveController._moverSetting();
        pat1_Mover2.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover2.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover2);
        GameDefenderMoveController._moverSetting pat1_Mover3 = new GameDefenderMoveController._moverSetting();
        pat1_Mover3.relativePosition = new UnityEngine.Vector3(26.7f, -13.5f, 0);
        pat1_Mover3.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover3);
        GameDefenderMoveController._moverSetting pat1_Mover4 = new GameDefenderMoveController._moverSetting();
        pat1_Mover4.relativePosition = new UnityEngine.Vector3(-18.15f, 11.65f, 0);
        pat1_Mover4.scale = new UnityEngine.Vector3(0.34999084f, 0.34999084f, 0);
        pat_1.movers.Add(pat1_Mover4);
        GameDefenderMoveController._moverSetting pat1_Mover5 = new GameDefenderMoveController._moverSetting();
        // Mover5 and Mover6 carry the only non-zero z offsets in this document, +30 and -30. Every
        // other mover in every builder here has z 0.
        pat1_Mover5.relativePosition = new UnityEngine.Vector3(26.15f, 17.35f, 30);
        pat1_Mover5.scale = new UnityEngine.Vector3(0.3999939f, 0.3999939f, 0);
        pat_1.movers.Add(pat1_Mover5);
        GameDefenderMoveController._moverSetting pat1_Mover6 = new GameDefenderMoveController._moverSetting();
        pat1_Mover6.relativePosition = new UnityEngine.Vector3(-30.55f, 52.9f, -30);
        pat1_Mover6.scale = new UnityEngine.Vector3(0.2899933f, 0.2899933f, 0);
        pat_1.movers.Add(pat1_Mover6);
        GameDefenderMoveController._moverSetting pat1_Mover7 = new GameDefenderMoveController._moverSetting();
        // Movers 7 and 8 share the smallest scale in this pattern and sit furthest apart on x, at
        // 68.8 and -87.35.
        pat1_Mover7.relativePosition = new UnityEngine.Vector3(68.8f, 36.9f, 0);
        pat1_Mover7.scale = new UnityEngine.Vector3(0.23999023f, 0.23999023f, 0);
        pat_1.movers.Add(pat1_Mover7);
        GameDefenderMoveController._moverSetting pat1_Mover8 = new GameDefenderMoveController._moverSetting();
        pat1_Mover8.relativePosition = new UnityEngine.Vector3(-87.35f, 12.9f, 0);
        pat1_Mover8.scale = new UnityEngine.Vector3(0.23999023f, 0.23999023f, 0);
        pat_1.movers.Add(pat1_Mover8);
        GameDefenderMoveController._moverSetting pat1_Mover9 = new GameDefenderMoveController._moverSetting();
        pat1_Mover9.relativePosition = new UnityEngine.Vector3(0, 0, 0);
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


        // No runAnimationName is set in this pattern. Mover2 uses DefenceStand where the
        // LineWorkFly builders use CrouchCatcher. Movers 1, 3, 4, 5 and 9 use Crouth, and Movers
        // 6, 7 and 8 use RunGloveLeftPose.
        pat1_Mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        pat1_Mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover6.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover7.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover8.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();

        // Movers 2 and 7 face BackRight, Movers 6 and 8 face BackLeft, Mover5 faces FrontRight,
        // and Movers 1, 3, 4 and 9 face FrontLeft.
        pat1_Mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        pat1_Mover6.direction = BaseAvatarAnimation.Direction.BackLeft;
        pat1_Mover7.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover8.direction = BaseAvatarAnimation.Direction.BackLeft;
        pat1_Mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

        // The three RunGloveLeftPose movers take the longest durations, 0.6f, 0.7f and 0.65f for
        // Movers 6 to 8. These exceed the 0.5f maximum in every LineWorkFly pattern.
        pat1_Mover1.moveDuration = 0.1f;
        pat1_Mover2.moveDuration = 0.1f;
        pat1_Mover3.moveDuration = 0.4f;
        pat1_Mover4.moveDuration = 0.3f;
        pat1_Mover5.moveDuration = 0.35f;
        pat1_Mover6.moveDuration = 0.6f;
        pat1_Mover7.moveDuration = 0.7f;
        pat1_Mover8.moveDuration = 0.65f;
        pat1_Mover9.moveDuration = 0.1f;

        // The returned setting holds only this pattern.
        setting.animationPattern.Add(pat_1);
        return setting;
    }
}
