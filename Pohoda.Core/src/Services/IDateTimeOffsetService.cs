/*
 * Supplies the current time as DateTimeOffset, in UTC and local.
 */
using System;

namespace Pohoda.Core.Services
{
    public interface IDateTimeOffsetService
    {
        DateTimeOffset UtcNow { get; }
        DateTimeOffset Now { get; }

    }
}
