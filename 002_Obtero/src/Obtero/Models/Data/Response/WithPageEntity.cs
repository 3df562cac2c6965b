/*
 * Response entity that carries paging information in a PagerData pager.
 */
namespace Obtero.Models.Data.Response
{
    public interface WithPageEntity
    {
        PagerData pager { get; set; }
    }
}
