/*
 * Base for the services, defining their shared failure callback.
 */
using Obtero.Models.Data;

namespace Obtero.Service {
    public abstract class AbstractService {
        public delegate void OnFailure(Metadata metadata);
    }
}
