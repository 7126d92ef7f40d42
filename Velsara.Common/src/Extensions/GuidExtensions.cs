/*
 * Converts between Guid.Empty and null and tests for either; NullIfEmpty and EmptyIfNull undo each
 * other.
 */
using System;

namespace Velsara.Common.Extensions
{
    public static class GuidExtensions
    {
        public static bool IsEmpty(this Guid id) => id == Guid.Empty;

        public static bool IsNullOrEmpty(this Guid? id) => !id.HasValue || id.Value.IsEmpty();

        public static Guid? NullIfEmpty(this Guid id) => (id.IsEmpty() ? null : (Guid?)id);

        public static Guid EmptyIfNull(this Guid? id) => id ?? Guid.Empty;
    }
}
