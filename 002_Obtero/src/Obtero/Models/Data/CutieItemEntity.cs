/*
 * Accessors for an item's id, name, short and long explanation, and sale coin price.
 */
namespace Obtero.Models.Data
{
    public interface CutieItemEntity
    {
        int GetItemId();
        string GetName();
        string GetShortExplanation();
        string GetExplanation();
        int GetSaleCoin();
    }
}
