using System;
using System.Collections.Generic;

namespace Selnotec.Common
{
    /// <summary>
    /// Hands out the services that the start (Global.asax) registers.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            services[typeof(T)] = service;
        }

        public static T GetService<T>()
        {
            return (T)services[typeof(T)];
        }
    }
}
