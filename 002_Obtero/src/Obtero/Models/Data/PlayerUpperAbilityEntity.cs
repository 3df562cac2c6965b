/*
 * Upper limit for each of the seven abilities in AbilityEntity, one integer per ability, each
 * named with an upper prefix.
 */
namespace Obtero.Models.Data
{
    public interface PlayerUpperAbilityEntity
    {
        int upperPower { get; set; }
        int upperMeet { get; set; }
        int upperFielding { get; set; }
        int upperRun { get; set; }
        int upperVelocity { get; set; }
        int upperControl { get; set; }
    	int upperBreakingBall { get; set; }
    }
}
