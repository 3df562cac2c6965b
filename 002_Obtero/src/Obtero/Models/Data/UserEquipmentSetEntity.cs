/*
 * Numbered, named equipment set with a flag for whether it is equipped.
 */
namespace Obtero.Models.Data
{
    public interface UserEquipmentSetEntity
    {
        int setNumber { get; set; }

        string name { get; set; }

        bool isEquipped { get; set; }
    }
}
