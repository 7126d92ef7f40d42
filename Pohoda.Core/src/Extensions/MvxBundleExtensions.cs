/*
 * Stores typed values in an MvxBundle's Data dictionary as JSON strings and reads them back, using
 * IJsonSerializationService resolved from the IoC container on each call. A missing key gives the
 * caller's default, and so does a value that fails to deserialize; that failure is logged and not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using MvvmCross;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Extensions
{
    public static class MvxBundleExtensions
    {
        /// <summary>
        /// Parser table keyed by target type, filled once by the static constructor with entries
        /// for Guid, nullable Guid and string.
        /// </summary>
        private static readonly Dictionary<System.Type, Func<string, object>> Parsers = new Dictionary<System.Type, Func<string, object>>();

        static MvxBundleExtensions()
        {
            // primitives (used in MvxBundle case)
            RegisterParser(s => Guid.Parse(s));
            RegisterParser(s => new Guid?(Guid.Parse(s)));
            RegisterParser(s => s);
        }

        private static void RegisterParser<TValue>(Func<string, TValue> parser)
        {
            // Each typed parser is wrapped to return object; Dictionary.Add throws if the same
            // type is registered twice.
            Parsers.Add(typeof(TValue), s => parser(s));
        }

        /// <summary>
        /// Zapíše/přepíše náš value do sdíleného bundle do data pod našeho klíče. Hodnota je serializována do Json stringu.
        /// </summary>
        /// <typeparam name="TValue">Type of value - must be assignable to object.</typeparam>
        public static void WriteValue<TValue>(this IMvxBundle bundle, string key, TValue value)
        {
            // The indexer overwrites any existing entry under the same key.
            bundle.Data[key] = Mvx.IoCProvider.Resolve<IJsonSerializationService>().SerializeToString(value);
        }

        /// <summary>
        /// Čte hodnotu z bundlu.
        /// </summary>
        public static TValue ReadValue<TValue>(this IMvxBundle bundle, string key, TValue defaultValue = default(TValue))
        {
            // An absent key gives null here and leads straight to the default without calling the
            // serializer.
            var valueStr = bundle.Data.GetValueOrDefault(key);

            if (valueStr == null)
            {
                return defaultValue;
            }

            try
            {
                return ConvertValue<TValue>(valueStr);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, "MvxBundleExtensions.ReadValue"));
                return defaultValue;
            }
        }

        private static TValue ConvertValue<TValue>(string valueStr)
        {
            return Mvx.IoCProvider.Resolve<IJsonSerializationService>().DeserializeFromString<TValue>(valueStr);
        }
    }
}
