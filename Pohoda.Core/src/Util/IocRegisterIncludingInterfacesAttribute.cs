/*
 * Attributes marking classes for container registration under their interfaces, with an optional
 * restriction to one application locale. The two concrete subclasses fix the lifetime: singleton
 * or a new instance per resolve.
 */
using System;
using Pohoda.Core.Constants;

namespace Pohoda.Core.Util
{
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class IocRegisterIncludingInterfacesAttribute : Attribute
    {
        /// <summary>
        /// Null means no locale restriction.
        /// </summary>
        private ApplicationLocaleEnum? onlyForAppLocale;

        /// <summary>
        /// Callers must check this first, because OnlyForAppLocale returns the enum's default value
        /// when no locale was set.
        /// </summary>
        public bool IsAppLocaleRestricted
        {
            get { return this.onlyForAppLocale != null; }
        }

        public ApplicationLocaleEnum OnlyForAppLocale
        {
            get => this.onlyForAppLocale.GetValueOrDefault();
            set => this.onlyForAppLocale = value;
        }

        public virtual bool AsSingleton { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class IocRegisterIncludingInterfacesAsMultiInstanceAttribute : IocRegisterIncludingInterfacesAttribute
    {
        private readonly bool asSingleton;

        public IocRegisterIncludingInterfacesAsMultiInstanceAttribute()
        {
            this.asSingleton = false;
        }

        /// <summary>
        /// Fixed false; setting it, even through a named attribute argument, throws when the
        /// attribute is instantiated.
        /// </summary>
        public override bool AsSingleton
        {
            get => this.asSingleton;
            set => throw new NotSupportedException("Value is not allowed to be set.");
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class IocRegisterIncludingInterfacesAsSingletonAttribute : IocRegisterIncludingInterfacesAttribute
    {
        private readonly bool asSingleton;

        public IocRegisterIncludingInterfacesAsSingletonAttribute()
        {
            this.asSingleton = true;
        }

        /// <summary>
        /// Fixed true; setting it throws for the same reason as in the multi-instance variant.
        /// </summary>
        public override bool AsSingleton
        {
            get => this.asSingleton;
            set => throw new NotSupportedException("Value is not allowed to be set.");
        }
    }
}
