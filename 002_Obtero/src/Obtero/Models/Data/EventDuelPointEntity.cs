/*
 * Duel points for one event and duel phase, with batting and pitching points as long.
 */
namespace Obtero.Models.Data
{
    public interface EventDuelPointEntity
    {
        int eventId { get; set; }
        int duelPhase { get; set; }
        long battingPoint { get; set; }
        long pitchingPoint { get; set; }
    }
}
