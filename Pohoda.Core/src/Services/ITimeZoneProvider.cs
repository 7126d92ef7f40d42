using System;

namespace Pohoda.Core.Services
{
    public interface ITimeZoneProvider
    {
        /// <summary>
        /// Time zone of the server, for converting server timestamps.
        /// </summary>
        TimeZoneInfo ServerTimeZone { get; }
    }
}
