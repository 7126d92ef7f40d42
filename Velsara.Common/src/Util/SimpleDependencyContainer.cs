/*
 * Resolves a requested type from two dictionaries. Registered instances are checked first and
 * returned as they are. A type mapping is used only after that and builds a new object on each
 * call. Registering the same key again replaces the earlier entry.
 */
using System;
using System.Collections.Generic;
using Velsara.Common.Extensions;

namespace Velsara.Common.Util
{
    public class SimpleDependencyContainer : IStwDependencyContainer
    {
        private readonly Dictionary<Type, Type> _typeMapping = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> _instanceMapping = new Dictionary<Type, object>();

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
        {
            _typeMapping[typeof(TFrom)] = typeof(TTo);
        }

        public void RegisterSingleton<T>(T implementation) where T : class
        {
            _instanceMapping[typeof(T)] = implementation;
        }

        public T Resolve<T>() where T : class
        {
            var requestedType = typeof(T);
            var implementation = _instanceMapping.GetValueOrDefault(requestedType);

            // An instance registered as null counts as absent, so the lookup falls through to the
            // type mapping.
            if (implementation != null)
                return (T)implementation;

            var implementationType = _typeMapping.GetValueOrDefault(requestedType);

            if (implementationType == null)
                throw new Exception("Unknown implementation of " + requestedType.FullName);

            // The mapped type needs a public parameterless constructor, or Activator throws.
            return (T)Activator.CreateInstance(implementationType);
        }
    }
}
