/*
 * User data exposing only the integer physical value.
 */
namespace Obtero.Models.Data
{
    public interface UserLargeDataEntity
    {
        int physical { get; set; }
    }
}
