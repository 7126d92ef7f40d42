/*
 * Sends either a text message or an exception to an error log.
 */
using System;

namespace Velsara.Mobile.LorbeVik.Integration.Logging
{
    public interface IAppCenterErrorLogger
    {
        void Log(string message);
        void Log(Exception exception);
    }
}
