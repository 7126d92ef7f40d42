// Stand-in for Mono.Android's Java.Util.UUID.
using System;
using Android.Runtime;

namespace Java.Util
{
    [Register("java/util/UUID", DoNotGenerateAcw = true)]
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;

        UUID(Guid value) { this.value = value; }

        /// <summary>
        /// Braced and unhyphenated forms also parse here; Java's fromString rejects them.
        /// </summary>
        public static UUID FromString(string name) =>
            Guid.TryParse(name, out var value) ? new UUID(value) : throw new Java.Lang.IllegalArgumentException("Invalid UUID string: " + name);

        public static UUID RandomUUID() => new UUID(Guid.NewGuid());

        public override string ToString() => value.ToString("D");
    }
}
