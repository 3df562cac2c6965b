/*
 * Exposes a nullable integer sort order, so an item may lack one.
 */
namespace Obtero.Models.Data
{
    /// <summary>
    /// ソートオーダーインターフェース
    /// </summary>
    public interface SortOrderEntity
    {
        int? sortOrder { get; set; }
    }
}
