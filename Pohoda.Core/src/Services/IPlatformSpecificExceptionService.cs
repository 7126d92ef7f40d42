/*
 * Extracts platform-specific information from an exception.
 */
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Services
{
    public interface IPlatformSpecificExceptionService
    {
        PlatformSpecificExceptionInfo GetPlatformSpecificExceptionInfo(Exception ex);
    }
}
