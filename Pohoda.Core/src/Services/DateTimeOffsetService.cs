/*
 * Returns the system clock's current UTC and local time as DateTimeOffset, read anew on every
 * access.
 */
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DateTimeOffsetService : IDateTimeOffsetService
    {
        public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;

        public DateTimeOffset Now => DateTimeOffset.Now;
    }
}
