/*
 * Same shape as IdentifiableEntity but with a 64-bit long id.
 */
namespace Obtero.Models.Data
{
    /// <summary>
    /// long型のIdを持つクラス
    /// </summary>
    public interface IdentifiableLongEntity
    {
        long id { get; set; }
    }
}
