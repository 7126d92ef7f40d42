/*
 * Writes a setting through the save helper picked by the value's type, then keeps the same value
 * in Cache; EnsureInitialized runs before either step.
 */
using System;

namespace Pohoda.Core.Services.Settings
{
    public abstract partial class SettingsServiceBase
    {
        /// <summary>
        /// Stores the value in the form the matching Load helper reads back, and caches it.
        /// </summary>
        protected void SetValue<TValue>(string key, TValue value)
        {
            EnsureInitialized();

            // The match is on the simple type name, so a bool? value has the name Nullable`1 and
            // goes to SaveObjectValue.
            switch (typeof(TValue).Name)
            {
                case nameof(Boolean):
                    SaveBoolValue(key, (bool)(object)value);
                    break;

                case nameof(DateTimeOffset):
                    SaveDateTimeOffsetValue(key, (DateTimeOffset)(object)value);
                    break;

                case nameof(DateTime):
                    SaveDateTimeValue(key, (DateTime)(object)value);
                    break;

                default:
                    SaveObjectValue(key, value);
                    break;
            }

            // The cache is written only after the save, so a save that throws leaves it unchanged.
            Cache[key] = value;
        }
    }
}
