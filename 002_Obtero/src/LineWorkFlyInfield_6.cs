/// <summary>
/// Builds a new line setting holding one animation pattern with nine movers and returns it. The
/// method is static and keeps no state between calls. It first appends nine movers, each with a
/// relative position and a scale, and then sets each one's position number, animation name,
/// direction and move duration by index 0 to 8. Those index-based assignments only work because all
/// nine Add calls run first and in this order.
/// </summary>
public class LineWorkFlyInfield_6 {
    public static GameDefenderMoveController._lineSetting GetLineSetting() {
        // The pattern built below is added to this setting's pattern list as its only entry, just
        // before the setting is returned.
        var lineSetting = new GameDefenderMoveController._lineSetting();
        {
            var animation = new GameDefenderMoveController._animationPattern();
            // These two values belong to the pattern as a whole, not to any single mover.
            animation.catchAnimationNumber = 6;
            animation.catchSoundShowTime = 0.5f;
            {
                // Each mover is built in its own brace block, so the name pos can be reused; the
                // order of the Add calls sets each mover's index for the assignments further down.
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
                // In every mover the x and y scales are equal and the z scale is 0; the long
                // decimals are used exactly as written.
                pos.scale = new UnityEngine.Vector3(0.44999695f, 0.44999695f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(46.7f, -24.5f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.5f, 0.5f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(-18.15f, 11.65f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.34999084f, 0.34999084f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(24.35f, 24.8f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.31999207f, 0.31999207f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(-53.95f, -20.3f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.31999207f, 0.31999207f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(36.75f, -17.1f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.2899933f, 0.2899933f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                pos.relativePosition = new UnityEngine.Vector3(-46.1f, -25.25f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.269989f, 0.269989f, 0);
                animation.movers.Add(pos);
            }
            {
                var pos = new GameDefenderMoveController._moverSetting();
                // This ninth mover sits at the origin, as the first two do; those three differ
                // only in scale.
                pos.relativePosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
                pos.scale = new UnityEngine.Vector3(0.2999878f, 0.2999878f, 0);
                animation.movers.Add(pos);
            }
            // Each position number is the index plus one, so movers[0] gets 1 and movers[8] gets
            // 9. If one of the Add blocks above were removed, the highest index would be out of
            // range and the List indexer would throw.
            animation.movers[0].positionNumber = 1;
            animation.movers[1].positionNumber = 2;
            animation.movers[2].positionNumber = 3;
            animation.movers[3].positionNumber = 4;
            animation.movers[4].positionNumber = 5;
            animation.movers[5].positionNumber = 6;
            animation.movers[6].positionNumber = 7;
            animation.movers[7].positionNumber = 8;
            animation.movers[8].positionNumber = 9;
            // Calling ToString on an enum value stores the member name as a string. Seven movers
            // get Crouth, index 1 gets DefenceStand and index 5 gets FlyCatchPose.
            animation.movers[0].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
            animation.movers[1].animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
            animation.movers[2].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
            animation.movers[3].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
            animation.movers[4].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
            animation.movers[5].animationName = PlayerAvatarAnimation.AnimationName.FlyCatchPose.ToString();
            animation.movers[6].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
            animation.movers[7].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
            animation.movers[8].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
            // FrontLeft goes to indices 0, 2, 3, 7 and 8, BackRight to index 1, and FrontRight to
            // indices 4, 5 and 6.
            animation.movers[0].direction = BaseAvatarAnimation.Direction.FrontLeft;
            animation.movers[1].direction = BaseAvatarAnimation.Direction.BackRight;
            animation.movers[2].direction = BaseAvatarAnimation.Direction.FrontLeft;
            animation.movers[3].direction = BaseAvatarAnimation.Direction.FrontLeft;
            animation.movers[4].direction = BaseAvatarAnimation.Direction.FrontRight;
            animation.movers[5].direction = BaseAvatarAnimation.Direction.FrontRight;
            animation.movers[6].direction = BaseAvatarAnimation.Direction.FrontRight;
            animation.movers[7].direction = BaseAvatarAnimation.Direction.FrontLeft;
            animation.movers[8].direction = BaseAvatarAnimation.Direction.FrontLeft;
            // Indices 0, 1, 7 and 8 take 0.1, index 3 takes 0.2, and indices 2, 4, 5 and 6 take
            // 0.3.
            animation.movers[0].moveDuration = 0.1f;
            animation.movers[1].moveDuration = 0.1f;
            animation.movers[2].moveDuration = 0.3f;
            animation.movers[3].moveDuration = 0.2f;
            animation.movers[4].moveDuration = 0.3f;
            animation.movers[5].moveDuration = 0.3f;
            animation.movers[6].moveDuration = 0.3f;
            animation.movers[7].moveDuration = 0.1f;
            animation.movers[8].moveDuration = 0.1f;
            // The pattern is added only after every mover field has been set.
            lineSetting.animationPattern.Add(animation);
        }
        return lineSetting;
    }
}
