/*
 * Supplies the current stack trace as text, with its first two lines dropped before it is
 * returned.
 */
using System;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class StackTraceProvider : IStackTraceProvider
    {
        public string StackTrace => Environment.StackTrace.RemoveLinesFromStart(2);
    }
}
