/*
 * Combines hash codes by multiplying the running hash by a fixed constant and adding the next
 * part, letting overflow wrap. Results depend on order, so callers fold parts in a fixed sequence,
 * each call taking the previous result as currentKey.
 */
namespace Beltelio.Util
{
    internal static class Hash
    {
        // https://github.com/mono/mono/blob/master/mcs/class/referencesource/System/array.cs#L1640
        internal static int Combine(int newKey, int currentKey)
        {
            return unchecked((currentKey * (int)0xA5555529) + newKey);
        }

        internal static int Combine(bool newKeyPart, int currentKey)
        {
            // true adds 1 and false adds 0.
            return Combine(newKeyPart ? 1 : 0, currentKey);
        }

        internal static int Combine<T>(T newKeyPart, int currentKey) where T : class
        {
            unchecked
            {
                int hash = (int)0xA5555529 * currentKey;

                // A null part adds nothing, which gives the same result as a part whose hash is 0.
                if (newKeyPart != null)
                {
                    return hash + newKeyPart.GetHashCode();
                }
                return hash;
            }
        }
    }
}
