/*
 * Reports Europe/Prague as the server time zone, looking it up by ID on each access.
 */
using System;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class TimeZoneProvider : ITimeZoneProvider
    {
        public TimeZoneInfo ServerTimeZone => TimeZoneInfo.FindSystemTimeZoneById("Europe/Prague");
    }
}
