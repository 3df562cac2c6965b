/// <summary>
/// Builds and returns a fresh line setting holding one animation pattern made of nine mover
/// settings. Each call creates new objects and nothing is cached or shared between calls. Every
/// mover gets an offset and a scale, and then a position number, an animation name, a facing
/// direction and a move duration. The pattern is attached to the line only after all of these
/// values are set.
/// </summary>
public class LineWorkHitDoubleTriple_9 {
  public static GameDefenderMoveController._lineSetting GetLineSetting() {
    GameDefenderMoveController._lineSetting line = new GameDefenderMoveController._lineSetting();


    var animPattern = new GameDefenderMoveController._animationPattern();
    animPattern.catchAnimationNumber = 0;
    // The pattern keeps catch animation number 0 and a catch sound show time of 0.5 seconds,
    // whatever the movers are given below.
    animPattern.catchSoundShowTime = 0.5f;

    var mover1 = new GameDefenderMoveController._moverSetting();
    // The two-argument Vector3 constructor leaves z at 0, so this offset equals mover7's explicit
    // (0, 0, 0).
    mover1.relativePosition = new UnityEngine.Vector3(0f, 0f);
    // Every scale in this pattern sets x and y to the same value and z to 0, so each mover is
    // scaled evenly in the plane.
    mover1.scale = new UnityEngine.Vector3(0.44999695f, 0.44999695f, 0f);		
    animPattern.movers.Add(mover1);


    var mover2 = new GameDefenderMoveController._moverSetting();
    mover2.relativePosition = new UnityEngine.Vector3(0f, 0f);
    mover2.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0f);
    animPattern.movers.Add(mover2);

    var mover3 = new GameDefenderMoveController._moverSetting();
    mover3.relativePosition = new UnityEngine.Vector3(-6.5f, 25.5f);
    mover3.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0f);
    animPattern.movers.Add(mover3);

    var mover4 = new GameDefenderMoveController._moverSetting();
    mover4.relativePosition = new UnityEngine.Vector3(20.25f, 71.35f, 0f);
    mover4.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0f);
    animPattern.movers.Add(mover4);

    var mover5 = new GameDefenderMoveController._moverSetting();
    mover5.relativePosition = new UnityEngine.Vector3(-10.85f, -2.05f);
    mover5.scale = new UnityEngine.Vector3(0.3999939f, 0.3999939f, 0f);
    animPattern.movers.Add(mover5);

    var mover6 = new GameDefenderMoveController._moverSetting();
    mover6.relativePosition = new UnityEngine.Vector3(29.4f, 8.65f, 0f);
    mover6.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0f);
    animPattern.movers.Add(mover6);

    var mover7 = new GameDefenderMoveController._moverSetting();
    mover7.relativePosition = new UnityEngine.Vector3(0f, 0f, 0f);
    mover7.scale = new UnityEngine.Vector3(0.27999878f, 0.27999878f, 0f);
    animPattern.movers.Add(mover7);

    var mover8 = new GameDefenderMoveController._moverSetting();
    mover8.relativePosition = new UnityEngine.Vector3(87.1f, 6.2f, 0f);
    mover8.scale = new UnityEngine.Vector3(0.25f, 0.25f, 0f);
    animPattern.movers.Add(mover8);

    var mover9 = new GameDefenderMoveController._moverSetting();
    mover9.relativePosition = new UnityEngine.Vector3(2.1f, 43.9f, 0f);
    mover9.scale = new UnityEngine.Vector3(0.2899933f, 0.2899933f, 0f);
    animPattern.movers.Add(mover9);



    // Position numbers run 1 to 9 in the order the movers were added, so the entry at list index i
    // has position number i + 1.
    mover1.positionNumber = 1;
    mover2.positionNumber = 2;
    mover3.positionNumber = 3;
    mover4.positionNumber = 4;
    mover5.positionNumber = 5;
    mover6.positionNumber = 6;
    mover7.positionNumber = 7;
    mover8.positionNumber = 8;
    mover9.positionNumber = 9;

    // The names are stored as strings by calling ToString on the enum member, which gives the
    // member name itself, such as "Crouth". Five movers crouch, one uses DefenceStand and three
    // use RunGloveLeftPose.
    mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
    mover2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
    mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
    mover4.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
    mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
    mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
    mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
    mover8.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
    mover9.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();

    mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
    mover2.direction = BaseAvatarAnimation.Direction.BackRight;
    mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
    mover4.direction = BaseAvatarAnimation.Direction.BackRight;
    mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
    mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
    mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
    mover8.direction = BaseAvatarAnimation.Direction.BackRight;
    mover9.direction = BaseAvatarAnimation.Direction.BackLeft;

    // Durations range from 0.1 to 0.7. Movers 1, 2 and 7 get the shortest time, and movers 4 and 9
    // get the longest.
    mover1.moveDuration = 0.1f;
    mover2.moveDuration = 0.1f;
    mover3.moveDuration = 0.6f;
    mover4.moveDuration = 0.7f;
    mover5.moveDuration = 0.3f;
    mover6.moveDuration = 0.3f;
    mover7.moveDuration = 0.1f;
    mover8.moveDuration = 0.65f;
    mover9.moveDuration = 0.7f;



    // The filled pattern is appended as the line's only animation pattern before the line is
    // returned.
    line.animationPattern.Add(animPattern);

    return line;
  }
}
