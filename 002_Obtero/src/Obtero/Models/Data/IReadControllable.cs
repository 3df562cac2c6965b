/*
 * Exposes a read-only export key string and an integer identity.
 */
namespace Obtero.Models.Data
{
    public interface IReadControllable
    {
        string exportKey { get; }
        int identity { get; }
    }
}
