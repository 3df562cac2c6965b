
/// <summary>
/// Builds one fixed nine-mover defender layout from literals and returns it as a new _lineSetting
/// holding a single pattern. That pattern has catchAnimationNumber 0 and catchSoundShowTime 0.5f.
/// Each mover gets an offset, scale, position number, animation name, direction and move duration.
/// The steps follow LineWorkHitDoubleTriple_7, but four movers use RunGloveLeftPose instead of
/// three, and every z offset is 0.
/// </summary>
public class LineWorkHitDoubleTriple_8
{

    /// <summary>
    /// Static builder with no parameters; everything in the result comes from the literals below.
    /// </summary>
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        GameDefenderMoveController._lineSetting setting = new GameDefenderMoveController._lineSetting();

        // catchAnimationNumber is 0, as in LineWorkHitDoubleTriple_7.
        GameDefenderMoveController._animationPattern pat_1 = new GameDefenderMoveController._animationPattern();
        pat_1.catchAnimationNumber = 0;
        pat_1.catchSoundShowTime = 0.5f;
        // Movers are added Mover1 to Mover9, so list index i holds the mover later given
        // positionNumber i + 1. Every scale keeps x equal to y and z at 0.
        GameDefenderMoveController._moverSetting pat1_Mover1 = new GameDefenderMoveController._moverSetting();
        // Movers 1 and 2 have zero offsets and the shortest duration, 0.1f.
        pat1_Mover1.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover1.scale = new UnityEngine.Vector3(0.44999695f, 0.44999695f, 0);
        pat_1.movers.Add(pat1_Mover1);
        GameDefenderMoveController._moverSetting pat1_Mover2 = new GameDefenderMoveController._moverSetting();
        pat1_Mover2.relativePosition = new UnityEngine.Vector3(0, 0, 0);
        pat1_Mover2.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover2);
        GameDefenderMoveController._moverSetting pat1_Mover3 = new GameDefenderMoveController._moverSetting();
        // Mover3 and Mover5 repeat the offsets and scales used in the three LineWorkFly builders,
        // unlike LineWorkHitDoubleTriple_7, which moves Mover3 to (26.7, -13.5).
        pat1_Mover3.relativePosition = new UnityEngine.Vector3(58.7f, -46.5f, 0);
        pat1_Mover3.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
        pat_1.movers.Add(pat1_Mover3);
        GameDefenderMoveController._moverSetting pat1_Mover4 = new GameDefenderMoveController._moverSetting();
        pat1_Mover4.relativePosition = new UnityEngine.Vector3(-28.85f, 41.3f, 0);
        pat1_Mover4.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0);
        pat_1.movers.Add(pat1_Mover4);
        GameDefenderMoveController._moverSetting pat1_Mover5 = new GameDefenderMoveController._moverSetting();
        pat1_Mover5.relativePosition = new UnityEngine.Vector3(-53.85f, -13.7f, 0);
        pat1_Mover5.scale = new UnityEngine.Vector3(0.3999939f, 0.3999939f, 0);
        pat_1.movers.Add(pat1_Mover5);
        GameDefenderMoveController._moverSetting pat1_Mover6 = new GameDefenderMoveController._moverSetting();
        // Movers 6 to 9 are the four RunGloveLeftPose movers. Their offsets reach furthest on x,
        // up to 102.1 for Mover7.
        pat1_Mover6.relativePosition = new UnityEngine.Vector3(66.1f, 59.8f, 0);
        pat1_Mover6.scale = new UnityEngine.Vector3(0.27999878f, 0.27999878f, 0);
        pat_1.movers.Add(pat1_Mover6);
        GameDefenderMoveController._moverSetting pat1_Mover7 = new GameDefenderMoveController._moverSetting();
        pat1_Mover7.relativePosition = new UnityEngine.Vector3(102.1f, 32.9f, 0);
        pat1_Mover7.scale = new UnityEngine.Vector3(0.269989f, 0.269989f, 0);
        pat_1.movers.Add(pat1_Mover7);
        GameDefenderMoveController._moverSetting pat1_Mover8 = new GameDefenderMoveController._moverSetting();
        // Mover8 has the smallest scale in this document, 0.22999573f.
        pat1_Mover8.relativePosition = new UnityEngine.Vector3(26.5f, 14.5f, 0);
        pat1_Mover8.scale = new UnityEngine.Vector3(0.22999573f, 0.22999573f, 0);
        pat_1.movers.Add(pat1_Mover8);
        GameDefenderMoveController._moverSetting pat1_Mover9 = new GameDefenderMoveController._moverSetting();
        pat1_Mover9.relativePosition = new UnityEngine.Vector3(-41.8f, 66.2f, 0);
        pat1_Mover9.scale = new UnityEngine.Vector3(0.269989f, 0.269989f, 0);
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


        // No runAnimationName is set. Mover2 uses DefenceStand, Movers 1, 3, 4 and 5 use Crouth,
        // and Movers 6 to 9 use RunGloveLeftPose.
        pat1_Mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        pat1_Mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        pat1_Mover6.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover7.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover8.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
        pat1_Mover9.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();

        // Movers 2, 6, 7 and 8 face BackRight, Mover9 faces BackLeft, Mover5 faces FrontRight, and
        // Movers 1, 3 and 4 face FrontLeft.
        pat1_Mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover2.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
        pat1_Mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
        pat1_Mover6.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover7.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover8.direction = BaseAvatarAnimation.Direction.BackRight;
        pat1_Mover9.direction = BaseAvatarAnimation.Direction.BackLeft;

        // The running movers alternate between 0.7f for Movers 6 and 8 and 0.6f for Movers 7 and
        // 9. The others stay at 0.4f or below.
        pat1_Mover1.moveDuration = 0.1f;
        pat1_Mover2.moveDuration = 0.1f;
        pat1_Mover3.moveDuration = 0.4f;
        pat1_Mover4.moveDuration = 0.3f;
        pat1_Mover5.moveDuration = 0.35f;
        pat1_Mover6.moveDuration = 0.7f;
        pat1_Mover7.moveDuration = 0.6f;
        pat1_Mover8.moveDuration = 0.7f;
        pat1_Mover9.moveDuration = 0.6f;

        // The returned setting holds only this pattern.
        setting.animationPattern.Add(pat_1);
        return setting;
    }
}
