/*
 * Desired WishPosition together with an integer batting number.
 */
namespace Obtero.Models.Data
{
    public interface OrderWishEntity
    {
        Obtero.Const.WishPosition position { get; set; }
        int battingNumber { get; set; }
    }
}
