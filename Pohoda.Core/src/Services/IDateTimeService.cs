/*
 * Supplies current date and time values, local and UTC, as DateTime.
 */
using System;

namespace Pohoda.Core.Services
{
    public interface IDateTimeService
    {
        DateTime Now { get; }

        DateTime UtcNow { get; }

        DateTime Today { get; }

        DateTime UtcToday();
    }
}
