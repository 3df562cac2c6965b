/*
 * Boss life as remaining and maximum integers; for example, 30 remaining of 120 is 0.25 of life
 * left.
 */
namespace Obtero.Models.Data
{
    public interface UserMeteorBossDataEntity
    {
        int remainLife { get; set; }
        int maxLife { get; set; }
    }
}
