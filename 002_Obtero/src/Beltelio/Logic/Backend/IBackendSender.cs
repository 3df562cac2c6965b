/*
 * Sends a backend request with any number of option flags, including none, and hands the
 * BackendResult to the OnSendComplete callback.
 */
namespace Beltelio.Logic.Backend
{
    public delegate void OnSendComplete(BackendResult result);
    public interface IBackendSender
    {
        void Execute(BackendRequest request, OnSendComplete onSendComplete, params BackendOption[] options);
    }
}
