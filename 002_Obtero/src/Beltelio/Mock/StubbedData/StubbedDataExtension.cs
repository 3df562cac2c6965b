/*
 * Loads stub data from the shared StubbedDataLoader, using the instance's stubbedDataName section
 * and the given key.
 */
namespace Beltelio.Mock.StubbedData
{
    public static class StubbedDataExtension
    {
        public static T CreateStubbedData<T>(this T instance, string key) where T : IStubbedData
        {
            return StubbedDataLoader.Instance().GetObject<T>(instance.stubbedDataName, key);
        }
    }
}
