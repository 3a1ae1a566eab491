// Stand-in for Prism.Ioc (IContainerRegistry, IContainerProvider and a container extension): every
// registration goes into Shiny's one service collection (ShinyHost), and resolving reads its provider.
using System;
using Microsoft.Extensions.DependencyInjection;
using Shiny;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance<TInterface>(TInterface instance);

        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        IContainerRegistry Register<T>();

        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// One T singleton that also serves each of the given service types.
        /// </summary>
        IContainerRegistry RegisterManySingleton<T>(params Type[] serviceTypes);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);

        T Resolve<T>();
    }

    /// <summary>
    /// Prism's view of the shared container.
    /// </summary>
    public class SharedContainer : IContainerRegistry, IContainerProvider
    {
        static IServiceCollection Services => ShinyHost.Services;

        public IContainerRegistry RegisterInstance<TInterface>(TInterface instance)
        {
            Services.AddSingleton(typeof(TInterface), instance);
            return this;
        }

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            Services.AddTransient(typeof(TFrom), typeof(TTo));
            return this;
        }

        public IContainerRegistry Register<T>()
        {
            Services.AddTransient(typeof(T));
            return this;
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            Services.AddSingleton(typeof(TFrom), typeof(TTo));
            return this;
        }

        public IContainerRegistry RegisterManySingleton<T>(params Type[] serviceTypes)
        {
            Services.AddSingleton(typeof(T));
            foreach (var serviceType in serviceTypes)
            {
                Services.AddSingleton(serviceType, provider => provider.GetRequiredService(typeof(T)));
            }

            return this;
        }

        public object Resolve(Type type) => ShinyHost.Resolve(type);

        public T Resolve<T>() => ShinyHost.Resolve<T>();
    }
}
