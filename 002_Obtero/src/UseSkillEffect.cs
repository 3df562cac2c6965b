/*
 * Plays a skill-use effect built from five controllers at one strength level. Play hands the
 * shared level table to the fire-base and particle controllers. It then starts all five
 * controllers with the same zero-based index, which it derives from the level. Stop does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseSkillEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] private UseSkillCirclesController _circlesController;
    [SerializeField] private UseSkillFloarCirclesController _floarCircleController;
    [SerializeField] private UseSkillFloarSmokeController _floarSmokeController;
    [SerializeField] private UseSkillFireBaseController _fireBaseController;
    [SerializeField] private UseSkillParticleController _particleController;

    /// <summary>
    /// There are nine entries, one for each level from 1 to 9. Alpha rises from 0.35 to 1, and the
    /// x scale grows from 0.8 to 2.3.
    /// </summary>
    private List<LevelSetting> _levelSettings = new List<LevelSetting>() {
        new LevelSetting( "fcf600", 0.35f, new Vector3( 0.8f, 0.8f, 1f ) ),
        new LevelSetting( "fde200", 0.5f, new Vector3( 0.8f, 0.8f, 1f ) ),
        new LevelSetting( "fdcb00", 0.6f, new Vector3( 0.9f, 0.9f, 1f ) ),
        new LevelSetting( "fdb200", 0.65f, new Vector3( 1f, 1f, 1f ) ),
        new LevelSetting( "fe9800", 0.7f, new Vector3( 1.4f, 1.2f, 1f ) ),
        new LevelSetting( "fe8100", 0.75f, new Vector3( 1.6f, 1.3f, 1f ) ),
        new LevelSetting( "fe6c00", 0.8f, new Vector3( 1.8f, 1.4f, 1f ) ),
        new LevelSetting( "ff5b00", 0.9f, new Vector3( 2f, 1.5f, 1f ) ),
        new LevelSetting( "ff4d00", 1f, new Vector3( 2.3f, 1.6f, 1f ) ),
    };

    public void Play( int lv )
    {
        // The same list instance is assigned to both controllers, not a copy of it.
        _fireBaseController.levelSetings = _levelSettings;
        _particleController.levelSetings = _levelSettings;
        // Levels are 1-based: lv 3 gives index 2, and lv 0 or a negative lv gives index 0. There
        // is no upper clamp.
        int index = lv > 0 ? lv - 1 : 0;
        _circlesController.Play( index );
        _floarSmokeController.Play( index );
        _floarCircleController.Play( index );
        _fireBaseController.Play( index );
        _particleController.Play( index );
    }

    public void Stop()
    {
    }

    /// <summary>
    /// Holds one level's color code, alpha and scale, which the controllers read through
    /// levelSetings.
    /// </summary>
    public class LevelSetting
    {
        public string colorCode;
        public float alpha;
        public Vector3 scale;

        public LevelSetting( string colorCode, float alpha, Vector3 scale )
        {
            this.colorCode = colorCode;
            this.alpha = alpha;
            this.scale = scale;
        }
    }
}
