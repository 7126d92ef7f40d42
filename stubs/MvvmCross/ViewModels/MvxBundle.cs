// Stands in for MvvmCross: a bundle of string values.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace MvvmCross.ViewModels
{
    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }

        /// <summary>Stores each readable public property of the object under its name, as invariant text.</summary>
        public void Write(object toStore)
        {
            if (toStore == null)
            {
                return;
            }

            foreach (var property in toStore.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                var value = property.GetValue(toStore);
                Data[property.Name] = value == null ? null : string.Format(CultureInfo.InvariantCulture, "{0}", value);
            }
        }
    }
}
