/*
 * Manages a user's list of equipment sets. It sorts the sets by set number, marks one set number
 * as equipped, and finds either the equipped set or a set with a given number. Both lookups return
 * the first match, or null when nothing matches.
 */
using System.Collections.Generic;

namespace Obtero.Models.Data
{
    public static class UserEquipmentSetExt
    {
        public static void SortEquipmentSetList<T>(this List<T> equipmentSetList) where T : UserEquipmentSetEntity
        {
            equipmentSetList.Sort(delegate(T a, T b) { return a.setNumber - b.setNumber; });
        }

        public static void UpdateEquippedSet<T>(this List<T> equipmentSetList, int setNumber) where T : UserEquipmentSetEntity
        {
            foreach (var record in equipmentSetList)
            {
                // Every record whose number differs is cleared, so afterwards only records with
                // the given set number are equipped; a number that matches nothing leaves all of
                // them unequipped.
                record.isEquipped = record.setNumber == setNumber;
            }
        }

        public static T GetEquippedSet<T>(this List<T> equipmentSetList) where T : UserEquipmentSetEntity
        {
            foreach (var record in equipmentSetList)
            {
                if (record.isEquipped)
                {
                    return record;
                }
            }
            return default(T);
        }

        public static T GetEquipmentSet<T>(this List<T> equipmentSetList, int setNumber) where T : UserEquipmentSetEntity
        {
            foreach (var record in equipmentSetList)
            {
                if (record.setNumber == setNumber)
                {
                    return record;
                }
            }
            return default(T);
        }
    }
}
