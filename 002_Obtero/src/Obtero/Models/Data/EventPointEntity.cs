/*
 * Event point of a given type and term number, held as a long.
 */
namespace Obtero.Models.Data
{
    public interface EventPointEntity
    {
        int eventId { get; set; }

        Const.EventPointType type { get; set; }

        long point { get; set; }

        int termNumber { get; set; }
    }
}
