/*
 * Represents an application version as four non-negative integers: major, minor, fix and build.
 * Parse reads them from a dotted string plus an optional separate build string. Equality compares
 * all four parts, ordering compares them in that priority, and the operators go through Equals and
 * CompareTo. == and != accept nulls, while <, <=, > and >= throw on null. Instances are immutable,
 * so their hash codes stay stable.
 */
using System;

namespace Velsara.Common.Util
{
    public class AppVersionNumber : IComparable<AppVersionNumber>, IEquatable<AppVersionNumber>
    {
        public static AppVersionNumber Parse(string version, string build = null)
        {
            if (version == null)
            {
                throw new Exception("Could not parse version.");
            }

            string[] versionArray = version.Split(new char[] { '.' });
            if (versionArray.Length != 3)
            {
                throw new Exception("Invalid version format.");
            }

            // TryParse accepts surrounding whitespace and a leading sign. So "-1.0.0" passes these
            // checks and is then rejected by the constructor with ArgumentException.
            if (!Int32.TryParse(versionArray[0], out int major))
            {
                throw new Exception("Invalid major number format.");
            }
            if (!Int32.TryParse(versionArray[1], out int minor))
            {
                throw new Exception("Invalid minor number format.");
            }
            if (!Int32.TryParse(versionArray[2], out int fix))
            {
                throw new Exception("Invalid fix number format.");
            }

            int buildInt = 0;
            // buildInt stays 0 only when build is null. An empty build string is not null, fails
            // TryParse, and throws.
            if (build != null && !Int32.TryParse(build, out buildInt))
            {
                throw new Exception("Invalid build number format.");
            }

            return new AppVersionNumber(major, minor, fix, buildInt);
        }

        public int Major { get; }
        public int Minor { get; }
        public int Fix { get; }
        public int Build { get; }

        /// <summary>
        /// Private, so Parse is the only way to create an instance. Any negative part is rejected.
        /// </summary>
        private AppVersionNumber(int major, int minor, int fix, int build)
        {
            if (major < 0 || minor < 0 || fix < 0 || build < 0)
            {
                throw new ArgumentException("Number must not be nagative.");
            }

            Major = major;
            Minor = minor;
            Fix = fix;
            Build = build;
        }

        /// <summary>
        /// Returns 0 for equal values, because == calls Equals, and 1 when other is null. Otherwise
        /// it returns the first non-zero comparison of Major, Minor, Fix and Build. For example,
        /// 1.2.10 against 1.10.0 gives -1 from Minor, because parts compare numerically, not as
        /// text.
        /// </summary>
        public int CompareTo(AppVersionNumber other)
        {
            if (this == other)
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            int result = Major.CompareTo(other.Major);
            if (result != 0)
            {
                return result;
            }

            result = Minor.CompareTo(other.Minor);
            if (result != 0)
            {
                return result;
            }

            result = Fix.CompareTo(other.Fix);
            if (result != 0)
            {
                return result;
            }

            return Build.CompareTo(other.Build);
        }

        public bool Equals(AppVersionNumber other)
        {
            // This == goes through the operator, which for a non-null other calls
            // other.Equals(null). That nested call returns false at this same line, so the check
            // ends after one nested call.
            if (other == null) { return false; }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Major == other.Major &&
                   Minor == other.Minor &&
                   Fix == other.Fix &&
                   Build == other.Build;
        }

        public override bool Equals(object other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Exact type check, so an instance of a derived type never equals this one through the
            // object overload.
            if (other.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((AppVersionNumber)other);
        }

        /// <summary>
        /// The hash comes from ToString, which includes all four parts, so equal values give equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            // Produces text such as "1.2.3 (45)". This is not a format Parse accepts, because
            // Parse takes the build separately.
            return $"{Major}.{Minor}.{Fix} ({Build})";
        }

        /// <summary>
        /// Two nulls are equal and one null is not; in every other case the operator delegates to
        /// Equals.
        /// </summary>
        public static bool operator ==(AppVersionNumber v1, AppVersionNumber v2)
        {
            if (ReferenceEquals(v1, null))
            {
                return ReferenceEquals(v2, null);
            }
            return v1.Equals(v2);
        }

        public static bool operator !=(AppVersionNumber v1, AppVersionNumber v2) => !(v1 == v2);

        public static bool operator <(AppVersionNumber v1, AppVersionNumber v2)
        {
            // Unlike ==, the ordering operators throw ArgumentNullException when either side is
            // null, even though CompareTo alone would rank null lowest.
            if (ReferenceEquals(v1, (AppVersionNumber)null) || ReferenceEquals(v2, (AppVersionNumber)null))
            {
                throw new ArgumentNullException();
            }

            return v1.CompareTo(v2) < 0;
        }

        public static bool operator <=(AppVersionNumber v1, AppVersionNumber v2)
        {
            if (ReferenceEquals(v1, (AppVersionNumber)null) || ReferenceEquals(v2, (AppVersionNumber)null))
            {
                throw new ArgumentNullException();
            }

            return v1.CompareTo(v2) <= 0;
        }

        /// <summary>
        /// &gt; and &gt;= swap their operands and reuse &lt; and &lt;=, so they inherit the same
        /// null check.
        /// </summary>
        public static bool operator >(AppVersionNumber v1, AppVersionNumber v2) => v2 < v1;

        public static bool operator >=(AppVersionNumber v1, AppVersionNumber v2) => v2 <= v1;
    }
}
