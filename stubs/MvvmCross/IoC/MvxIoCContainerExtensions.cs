// Stands in for MvvmCross: registration helpers over the IoC container.
using System;

namespace MvvmCross.IoC
{
    public static class MvxIoCContainerExtensions
    {
        /// <summary>Registers the type as itself, built anew on each resolve (an open generic type maps its closed forms).</summary>
        public static void RegisterType(this IMvxIoCProvider ioc, Type type) => ioc.RegisterType(type, type);
    }
}
