/*
 * Internal job outcome: not completed, canceled, three failure kinds, or success.
 */
namespace Beltelio.Assets
{
    internal enum JobStatus
    {
        NotCompleted,
        Canceled,
        NetworkError,
        MissingAssetBundle,
        MissingAsset,
        Success
    }
}
