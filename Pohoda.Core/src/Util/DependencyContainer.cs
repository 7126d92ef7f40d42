/*
 * Forwards every registration and resolution call unchanged to the global MvvmCross IoC provider,
 * so this container and direct Mvx calls share the same registrations.
 */
using MvvmCross;
using Velsara.Common.Util;

namespace Pohoda.Core.Util
{
    public class DependencyContainer : IStwDependencyContainer
    {
		public void RegisterType<TFrom, TTo>()
			where TFrom : class
			where TTo : class, TFrom
			=> Mvx.IoCProvider.RegisterType<TFrom, TTo>();

		/// <summary>
		/// Resolve&lt;T&gt; afterwards returns this same instance each time instead of building a
		/// new one.
		/// </summary>
		public void RegisterSingleton<T>(T implementation)
			where T : class
			=> Mvx.IoCProvider.RegisterSingleton<T>(implementation);

        public T Resolve<T>()
            where T : class
            => Mvx.IoCProvider.Resolve<T>();
    }
}
