/*
 * Exposes a single read-write integer term number.
 */
namespace Obtero.Models.Data
{
    public interface EventTermNumberEntity
    {
        int termNumber { get; set; }
    }
}
