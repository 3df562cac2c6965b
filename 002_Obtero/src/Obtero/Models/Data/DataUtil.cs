/*
 * Provides static helpers for lists of entities. They look up, replace and remove entries by id
 * for both IdentifiableEntity and IdentifiableLongEntity, refill a list from another, and step
 * from one entity to a neighbour by an offset. Every search is linear in list order and compares
 * ids with ==.
 */
namespace Obtero.Models.Data
{
    using System.Collections.Generic;

    public class DataUtil
    {
        /// <summary>
        /// Returns the first entry whose id matches. A null list or no match gives default(T),
        /// which is null for class types.
        /// </summary>
        public static T GetById<T>(long id, List<T> list) where T : IdentifiableEntity
        {
            if (list != null) {
                foreach (var data in list) {
                    if (id == data.id) {
                        return data;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Same as GetById, but for entities with long ids.
        /// </summary>
        public static T GetByLongId<T>(long id, List<T> list) where T : IdentifiableLongEntity
        {
            if (list != null) {
                foreach (var data in list) {
                    if (id == data.id) {
                        return data;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Clears list and appends each item of contents in order. Passing the same list for both
        /// leaves it empty, and a null contents throws.
        /// </summary>
        public static void LoadFromContentList<T>(List<T> list, List<T> contents)
        {
            if (list != null) {
                list.Clear();
            } else {
                list = new List<T>();
            }
            foreach (var v in contents) {
                list.Add(v);
            }
        }

        /// <summary>
        /// Replaces every entry with a matching id, not just the first, and returns true if any was
        /// replaced. A null list throws.
        /// </summary>
        public static bool ReplaceById<T>(T instance, List<T> list) where T : IdentifiableEntity
        {
            var ret = false;
            for (var i = 0; i < list.Count; i++) {
                if (list[i].id == instance.id) {
                    list[i] = instance;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Long-id form of ReplaceById, with the same rule of replacing every match.
        /// </summary>
        public static bool ReplaceByLongId<T>(T instance, List<T> list) where T : IdentifiableLongEntity
        {
            var ret = false;
            for (var i = 0; i < list.Count; i++) {
                if (list[i].id == instance.id) {
                    list[i] = instance;
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Both instance overloads match on instance's id, so any entry with that id is removed,
        /// not only this object.
        /// </summary>
        public static bool RemoveById<T>(T instance, List<T> list) where T : IdentifiableEntity
        {
            return RemoveById(instance.id, list);
        }

        public static bool RemoveByLongId<T>(T instance, List<T> list) where T : IdentifiableLongEntity
        {
            return RemoveByLongId(instance.id, list);
        }

        /// <summary>
        /// Removes only the first match and stops; later entries with the same id stay in the list.
        /// </summary>
        public static bool RemoveById<T>(long id, List<T> list) where T : IdentifiableEntity
        {
            for (var i = 0; i < list.Count; i++) {
                if (list[i].id == id) {
                    list.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public static bool RemoveByLongId<T>(long id, List<T> list) where T : IdentifiableLongEntity
        {
            for (var i = 0; i < list.Count; i++) {
                if (list[i].id == id) {
                    list.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds instance by id and returns the entry offset steps away. With loop set, the index
        /// wraps around the ends; without it, stepping past either end gives default(T), as does an
        /// instance that is not in the list.
        /// </summary>
        public static T Find<T>(T instance, int offset, List<T> list, bool loop = false) where T : IdentifiableEntity
        {
            // An empty list gives -1 here, so the modulo below never divides by zero.
            var index = list.FindIndex((data) => data.id == instance.id);
            if (index < 0) {
                return default(T);
            }
            // C#'s % keeps the sign of offset, so the result lies between -(Count-1) and Count-1,
            // and one wrap below is enough. With Count 5, offset 7 becomes 2 and -7 becomes -2.
            offset %= list.Count;
            index += offset;
            // Example with Count 5 and instance at index 4: offset 2 gives 6, which wraps to 1
            // with loop or gives default(T) without it. At index 1, offset -3 gives -2, which
            // wraps to 3.
            if (loop) {
                if (list.Count <= index) {
                    index -= list.Count;
                } else if (index < 0) {
                    index = list.Count + index;
                }
            } else {
                if ((index < 0) || (list.Count <= index)) {
                    return default(T);
                }
            }
            return list[index];
        }
    }
}
