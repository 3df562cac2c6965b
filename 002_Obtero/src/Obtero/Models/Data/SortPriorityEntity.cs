/*
 * Nullable integer sort priority, kept separate from the sort order.
 */
namespace Obtero.Models.Data
{
    public interface SortPriorityEntity
    {
        int? sortPriority { get; set; }
    }
}
