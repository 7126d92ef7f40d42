using System;

namespace Velsara.DependencyInjection
{
    /// <summary>
    /// Holds the lifetime attributes that the assembly scan looks for.
    /// </summary>
    public static class StwDi
    {
        /// <summary>
        ///     Use attribute to mark class for automatic Di registration as Singleton.
        ///     Examples:
        ///     [StwDi.Singleton] - Registration to DI for all environments
        ///     [StwDi.Singleton(StwApplicationEnvironmentEnum.Czech)] - Registration to DI for CZ environments
        /// </summary>
        public class Singleton : RegistrationAttribute
        {
            public Singleton()
            {
            }

            /// <summary>
            ///     Use attribute to mark class for automatic Di registration as Singleton.
            /// </summary>
            /// <param name="environment">Define selected environments to register DI for. Default is for all environments.</param>
            public Singleton(StwApplicationEnvironmentEnum environment) : base(environment)
            {
            }
        }

        /// <summary>
        ///     Use attribute to mark class for automatic Di registration as Transient.
        ///     Examples:
        ///     [StwDi.Transient] - Registration to DI for all environments
        ///     [StwDi.Transient(StwApplicationEnvironmentEnum.Czech)] - Registration to DI for CZ environments
        /// </summary>
        public class Transient : RegistrationAttribute
        {
            public Transient()
            {
            }

            /// <summary>
            ///     Use attribute to mark class for automatic Di registration as Transient.
            /// </summary>
            /// <param name="environment">Define selected environments to register DI for. Default is for all environments.</param>
            public Transient(StwApplicationEnvironmentEnum environment) : base(environment)
            {
            }
        }

        /// <summary>
        /// Class only, and AllowMultiple stays false, so one attribute of each lifetime per class;
        /// the environment filter reads only that single instance.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class)]
        public abstract class RegistrationAttribute : Attribute
        {
            /// <summary>
            /// None is the all-environments default; it is not a filter that excludes everything.
            /// </summary>
            protected RegistrationAttribute() : this(StwApplicationEnvironmentEnum.None)
            {
            }

            /// <summary>
            /// A combined value such as Czech | Slovak allows registration in any environment in
            /// either group.
            /// </summary>
            protected RegistrationAttribute(StwApplicationEnvironmentEnum environment)
            {
                Environment = environment;
            }

            public StwApplicationEnvironmentEnum Environment { get; }
        }
    }
}
