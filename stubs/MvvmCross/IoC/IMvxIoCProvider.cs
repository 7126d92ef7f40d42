// Stands in for MvvmCross: the IoC container as its callers use it.
using System;

namespace MvvmCross.IoC
{
    /// <summary>
    /// Each group of calls comes in a generic form and a form taking a Type; singleton and type
    /// registrations also accept a factory.
    /// </summary>
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        bool CanResolve(Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        bool TryResolve(Type type, out object resolved);

        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);

        void RegisterSingleton<TInterface>(TInterface implementation) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> factory) where TInterface : class;
        void RegisterSingleton(Type serviceType, object implementation);
        void RegisterSingleton(Type serviceType, Func<object> factory);

        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void RegisterType<TInterface>(Func<TInterface> factory) where TInterface : class;
        void RegisterType(Type serviceType, Type implementationType);
        void RegisterType(Type serviceType, Func<object> factory);

        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void LazyConstructAndRegisterSingleton(Type serviceType, Type implementationType);

        void CallbackWhenRegistered<T>(Action<T> action) where T : class;
        void CallbackWhenRegistered(Type type, Action action);
    }
}
