using System.Collections.Generic;

namespace Beltelio.Extension
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Puts the elements in a random order, in place (Fisher-Yates, with the engine's random).
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }

    public static class ObjectExtensions
    {
        public static bool IsNotNull<T>(this T obj) where T : class
        {
            return obj != null;
        }
    }
}
