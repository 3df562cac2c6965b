/*
 * Builds a new _lineSetting holding one animation pattern of nine movers. Each mover gets a
 * relative position, a scale equal in x and y with zero z, an animation name, a facing direction
 * and a move duration. The movers are created and added to the list first, then filled in field by
 * field, and the pattern is added to the line last. Every call allocates fresh objects, so a
 * caller may change the result without affecting later calls.
 */
using UnityEngine;


public class LineWorkDoublePlayBase3_3 {
    public static GameDefenderMoveController._lineSetting GetLineSetting()
    {
        // li.animationPattern and p1.movers are used with no null check, so their constructors
        // must create the lists or this method throws.
        var li = new GameDefenderMoveController._lineSetting();
        var p1 = new GameDefenderMoveController._animationPattern();
        // 3 equals the positionNumber of m3, the one mover later given GoroCatchPose.
        p1.catchAnimationNumber = 3;
        p1.catchSoundShowTime=0.5f;
        var m1 = new GameDefenderMoveController._moverSetting();
        m1.relativePosition=new Vector3(0f, 0f, 0f);
        m1.scale=new Vector3(0.44999695f, 0.44999695f, 0f);
        // The fields set after this Add reach the stored mover only if _moverSetting is a
        // reference type.
        p1.movers.Add(m1);//1
        var m2 = new GameDefenderMoveController._moverSetting();
        m2.relativePosition=new Vector3(0f, 0f, 0f);
        m2.scale=new Vector3(0.50000f, 0.50000f, 0f);
        p1.movers.Add(m2);//2
        var m3 = new GameDefenderMoveController._moverSetting();
        // m3, m4, m5 and m9 are the only movers with a nonzero offset.
        m3.relativePosition=new Vector3(-10.10f, -5.50f, 0f);
        m3.scale=new Vector3(0.50000f, 0.50000f, 0f);
        p1.movers.Add(m3);//3
        var m4 = new GameDefenderMoveController._moverSetting();
        m4.relativePosition=new Vector3(-18.15f, 11.65f, 0f);
        m4.scale=new Vector3(0.34999084f, 0.34999084f, 0f);
        p1.movers.Add(m4);//4
        var m5 = new GameDefenderMoveController._moverSetting();
        m5.relativePosition=new Vector3(-54.80f, -31.20f, 0f);
        m5.scale=new Vector3(0.41075134f, 0.41075134f, 0f);
        p1.movers.Add(m5);//5
        var m6 = new GameDefenderMoveController._moverSetting();
        m6.relativePosition=new Vector3(0f, 0f, 0f);
        m6.scale=new Vector3(0.2999878f, 0.2999878f, 0f);
        p1.movers.Add(m6);//6
        var m7 = new GameDefenderMoveController._moverSetting();
        m7.relativePosition=new Vector3(0f, 0f, 0f);
        m7.scale=new Vector3(0.27999878f, 0.27999878f, 0f);
        p1.movers.Add(m7);//7
        var m8 = new GameDefenderMoveController._moverSetting();
        m8.relativePosition=new Vector3(0f, 0f, 0f);
        m8.scale=new Vector3(0.25000f, 0.25000f, 0f);
        p1.movers.Add(m8);//8
        var m9 = new GameDefenderMoveController._moverSetting();
        m9.relativePosition=new Vector3(29.75f, -61.55f, 0f);
        m9.scale=new Vector3(0.34999084f, 0.34999084f, 0f);
        p1.movers.Add(m9);//9
        // Numbers follow insertion order, so mover n sits at list index n - 1; for example, m9 is
        // at index 8.
        m1.positionNumber = 1;
        m2.positionNumber = 2;
        m3.positionNumber = 3;
        m4.positionNumber = 4;
        m5.positionNumber = 5;
        m6.positionNumber = 6;
        m7.positionNumber = 7;
        m8.positionNumber = 8;
        m9.positionNumber = 9;
        m1.animationName=PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        // m2 alone uses DefenceStand and faces BackRight, and every mover except m3 otherwise uses
        // Crouth.
        m2.animationName=PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
        m3.animationName=PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
        m4.animationName=PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        m5.animationName=PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        m6.animationName=PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        m7.animationName=PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        m8.animationName=PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        m9.animationName=PlayerAvatarAnimation.AnimationName.Crouth.ToString();
        m1.direction=BaseAvatarAnimation.Direction.FrontLeft;
        m2.direction=BaseAvatarAnimation.Direction.BackRight;
        m3.direction=BaseAvatarAnimation.Direction.FrontLeft;
        m4.direction=BaseAvatarAnimation.Direction.FrontLeft;
        m5.direction=BaseAvatarAnimation.Direction.FrontRight;
        m6.direction=BaseAvatarAnimation.Direction.FrontRight;
        m7.direction=BaseAvatarAnimation.Direction.FrontRight;
        m8.direction=BaseAvatarAnimation.Direction.FrontLeft;
        m9.direction=BaseAvatarAnimation.Direction.FrontLeft;
        m1.moveDuration = 0.10f;
        m2.moveDuration = 0.10f;
        // 0.35 is the longest duration here; the others range from 0.10 to 0.30.
        m3.moveDuration = 0.35f;
        m4.moveDuration = 0.30f;
        m5.moveDuration = 0.20f;
        m6.moveDuration = 0.20f;
        m7.moveDuration = 0.10f;
        m8.moveDuration = 0.10f;
        m9.moveDuration = 0.30f;
        // The line holds only this one pattern.
        li.animationPattern.Add(p1);
        return li;
    }
}
