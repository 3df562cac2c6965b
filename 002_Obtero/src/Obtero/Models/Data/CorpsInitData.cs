/*
 * Carries the player, an optional ability type and a cached team event cheer record into the corps
 * flow, on top of what ResumableInitData holds.
 */
namespace Obtero.Models.Data
{
    using System;

    public class CorpsInitData : ResumableInitData
    {
        public CorpsInitData()
        {
        }

        public PlayerLargeData player { get; set; }

        /// <summary>
        /// Nullable, so that "no ability type" can be told apart from every enum value.
        /// </summary>
        public Nullable<Const.AbilityType> abilityType { get; set; }

        public TeamEventCheerDetailData cacheTeamEventCheer { get; set; }
    }
}
