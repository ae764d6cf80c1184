// Stand-in for the XLabs library (XLabs.Ioc.Resolver): only the members Sellatix calls, plus Register for the host.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
    /// <summary>
    /// A plain instance container: the host registers the platform services, the app resolves them.
    /// </summary>
    public static class Resolver
    {
        private static readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public static void Register<T>(T instance) where T : class
        {
            lock (_instances)
            {
                _instances[typeof(T)] = instance;
            }
        }

        public static T Resolve<T>() where T : class
        {
            lock (_instances)
            {
                object instance;
                if (!_instances.TryGetValue(typeof(T), out instance))
                {
                    throw new InvalidOperationException("No instance registered for " + typeof(T).FullName);
                }
                return (T)instance;
            }
        }
    }
}
