/*
 * Link data carrying a single scene string.
 */
namespace Obtero.Models.Data
{
    public interface LinkDataEntity
    {
        string scene { get; set; }
    }
}
