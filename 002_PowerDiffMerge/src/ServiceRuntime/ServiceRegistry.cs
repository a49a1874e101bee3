using System;
using System.Collections.Generic;

namespace ServiceRuntime
{
    /// <summary>
    /// Registry of the services of the application, each registered under the type it is used by.
    /// </summary>
    public interface IServiceRegistry
    {
        /// <summary>
        /// Register a service under T. Several services may be registered under one type, each with
        /// its own properties.
        /// </summary>
        /// <param name="service">the service</param>
        /// <param name="properties">properties that tell the service apart, or null</param>
        void registerService<T>(T service, Dictionary<string, object> properties);

        /// <summary>
        /// Get the reference of the first service registered under T
        /// </summary>
        /// <exception cref="KeyNotFoundException">no service is registered under T</exception>
        IServiceReference<T> getServiceReference<T>();

        /// <summary>
        /// Get the service a reference stands for
        /// </summary>
        T getService<T>(IServiceReference<T> reference);
    }

    /// <summary>
    /// Stands for one registration of a service under T.
    /// </summary>
    public interface IServiceReference<T>
    {
    }

    /// <summary>
    /// The registry of the application's services.
    /// </summary>
    public sealed class ServiceRegistry : IServiceRegistry
    {
        private static readonly ServiceRegistry instance_a = new ServiceRegistry();

        private readonly Dictionary<Type, List<object>> references_a = new Dictionary<Type, List<object>>();

        private ServiceRegistry()
        {
        }

        /// <summary>
        /// Get the registry of the application
        /// </summary>
        public static IServiceRegistry getInstance()
        {
            return instance_a;
        }

        public void registerService<T>(T service, Dictionary<string, object> properties)
        {
            lock (references_a)
            {
                List<object> references;
                if (!references_a.TryGetValue(typeof(T), out references))
                {
                    references = new List<object>();
                    references_a.Add(typeof(T), references);
                }
                references.Add(new ServiceReference<T>(service, properties));
            }
        }

        public IServiceReference<T> getServiceReference<T>()
        {
            lock (references_a)
            {
                List<object> references;
                if (!references_a.TryGetValue(typeof(T), out references))
                {
                    throw new KeyNotFoundException("No service is registered under " + typeof(T).FullName);
                }
                return (IServiceReference<T>)references[0];
            }
        }

        public T getService<T>(IServiceReference<T> reference)
        {
            return ((ServiceReference<T>)reference).Service;
        }

        internal sealed class ServiceReference<TService> : IServiceReference<TService>
        {
            internal ServiceReference(TService service, Dictionary<string, object> properties)
            {
                Service = service;
                Properties = properties;
            }

            internal TService Service { get; private set; }

            internal Dictionary<string, object> Properties { get; private set; }
        }
    }
}
