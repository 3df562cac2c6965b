using System;
using System.Collections.Generic;

namespace Beltelio
{
    /// <summary>
    /// One shared service object per type, registered by whoever owns it.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>Registers the service, replacing one of the same type.</summary>
        public static void AddService<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        /// <summary>The service registered for the type, or default when there is none.</summary>
        public static T GetService<T>()
        {
            object service;
            if (_services.TryGetValue(typeof(T), out service))
            {
                return (T)service;
            }
            return default(T);
        }
    }
}
