/*
 * Game item setting exposing a single integer priority value.
 */
namespace Obtero.Models.Data
{
    public interface UserGameItemPriorityEntity
    {
        int priority { get; set; }
    }
}
