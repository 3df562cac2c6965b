/*
 * Pools generic lists. Return clears the items through Cleanup, Obtain sets Capacity to 0 through
 * Reset, and the nested activator builds a pool of default size.
 */
namespace Beltelio.Collections
{
    public class ReusableList<T> : System.Collections.Generic.List<T>, IReusable
    {
        public ReusableList()
        {
        }

        static ReusableList<T> Create()
        {
            return new ReusableList<T>();
        }

        public void Cleanup()
        {
            Clear();
        }

        public void Reset()
        {
            Capacity = 0;
        }

        public class PoolActivator
        {
            public PoolActivator()
            {
                ObjectPool<ReusableList<T>>.Initialize(Create);
            }
        }
    }
}
