/*
 * Contract for mapping types or single instances and resolving them by requested type.
 */
namespace Velsara.Common.Util
{
    public interface IStwDependencyContainer
    {
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void RegisterSingleton<T>(T implementation) where T : class;
        T Resolve<T>() where T : class;
    }
}
