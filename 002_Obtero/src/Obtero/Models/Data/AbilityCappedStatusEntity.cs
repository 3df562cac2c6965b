/*
 * One capped flag for each of the seven abilities in AbilityEntity, so each ability can be marked
 * capped on its own.
 */
namespace Obtero.Models.Data
{
    public interface AbilityCappedStatusEntity
    {
        bool isCappedPower { get; set; }
        bool isCappedMeet { get; set; }
        bool isCappedFielding { get; set; }
        bool isCappedRun { get; set; }
        bool isCappedVelocity { get; set; }
        bool isCappedControl { get; set; }
        bool isCappedBreakingBall { get; set; }
    }
}
