/*
 * Stubbed data item that exposes a single read-only name string.
 */
namespace Beltelio.Mock.StubbedData
{
    public interface IStubbedData
    {
        string stubbedDataName { get; }
    }
}
