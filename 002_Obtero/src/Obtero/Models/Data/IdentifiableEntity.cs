/*
 * Entity with an int id; IdentifiableLongEntity is the long-id counterpart.
 */
namespace Obtero.Models.Data
{
    /// <summary>
    /// Idを持つするクラス
    /// </summary>
    public interface IdentifiableEntity
    {
        int id { get; set; }
    }
}
