namespace Beltelio.Assets
{
    /// <summary>
    /// Async Operation Interface
    /// </summary>
    public interface IAsyncOperation
    {
        /// <summary>
        /// Is completed?
        /// </summary>
        bool IsCompleted { get; }

        /// <summary>
        /// The progress value
        /// this value is between 0~1.
        /// </summary>
        float Progress { get; }

        /// <summary>
        /// Yield until condition
        /// </summary>
        /// <returns>result for yielding</returns>
        object Yield();
    }
}
