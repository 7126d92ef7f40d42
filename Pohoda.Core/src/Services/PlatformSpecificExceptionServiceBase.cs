/*
 * Turns an exception into platform-specific information by asking subclass-supplied resolvers in
 * order. The first non-null result wins. The result is null when the exception is null or when no
 * resolver recognizes it.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    public abstract class PlatformSpecificExceptionServiceBase : IPlatformSpecificExceptionService
    {
        /// <summary>
        /// Each resolver must return null for exceptions it does not handle, so the next one can
        /// try; their order sets which one takes precedence.
        /// </summary>
        protected abstract IEnumerable<Func<Exception, PlatformSpecificExceptionInfo>> ExceptionInfoResolvers
        {
            get;
        }

        public PlatformSpecificExceptionInfo GetPlatformSpecificExceptionInfo(Exception ex)
        {
            if (ex == null)
            {
                return null;
            }

            foreach (var infoCreator in ExceptionInfoResolvers)
            {
                var exceptionInfo = infoCreator(ex);
                if (exceptionInfo != null)
                {
                    return exceptionInfo;
                }
            }
            return null;
        }
    }
}
