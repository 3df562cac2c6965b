namespace Beltelio.Mock.StubbedData
{
    /// <summary>
    /// Treat a null or empty stubbedResponseKey the same way: no stubbed data in use.
    /// </summary>
    public interface IStubbedService
    {
        /// <summary>
        /// returns stubbed response key if this service is using stubbable data.
        /// otherwise, returns null or empty.
        /// </summary>
        string stubbedResponseKey { get; set; }
    }
}
