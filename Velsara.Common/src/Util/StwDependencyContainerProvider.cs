/*
 * Holds one process-wide container that is built lazily the first time Container is read. It uses
 * the custom factory if one was set and a SimpleDependencyContainer otherwise.
 */
using System;

namespace Velsara.Common.Util
{
    public static class StwDependencyContainerProvider
    {
        private static readonly Func<IStwDependencyContainer> DefaultContainerFactoryFunc = () => new SimpleDependencyContainer();
        private static Func<IStwDependencyContainer> ContainerFactoryFunc;

        private static IStwDependencyContainer ContainerImplementation;

        public static IStwDependencyContainer Container =>
            ContainerImplementation ?? (ContainerImplementation = CreateContainer());

        private static IStwDependencyContainer CreateContainer() => (ContainerFactoryFunc ?? DefaultContainerFactoryFunc)();

        /// <summary>
        /// Takes effect only before Container is first read; after that the cached container is
        /// kept and this factory is never called.
        /// </summary>
        public static void UseCustomImplementation(Func<IStwDependencyContainer> containerFactoryFunc)
        {
            ContainerFactoryFunc = containerFactoryFunc;
        }
    }
}
