/*
 * Seven integer ability values, the same set mirrored by the capped-flag and upper-limit
 * interfaces.
 */
namespace Obtero.Models.Data
{
    public interface AbilityEntity
    {
        int power { get; set; }
        int meet { get; set; }
        int fielding { get; set; }
        int run { get; set; }
        int velocity { get; set; }
        int control { get; set; }
        int breakingBall { get; set; }
    }
}
