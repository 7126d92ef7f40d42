/*
 * Reads the system clock on each access. UtcToday takes the local date and only relabels its Kind
 * as UTC, with no time-zone conversion.
 */
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DateTimeService : IDateTimeService
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;

        public DateTime Today => DateTime.Today;

        public DateTime UtcToday() => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
    }
}
