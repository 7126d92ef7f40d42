/*
 * Turns an exception into user-facing text: EetException messages pass through, and anything else
 * becomes a generic resource string.
 */
using System;
using Velsara.Eet.Exceptions;
using Velsara.Eet.Resources;

namespace Velsara.Eet.Util.Extensions
{
    public static class ExceptionEetExtensions
    {
        public static string GetEetMessage(this Exception e)
        {
            // Unwraps only one level, taking the first inner exception of an AggregateException.
            if (e is AggregateException aggregateException)
            {
                e = aggregateException.InnerException;
            }

            if (e is EetException)
            {
                return e.Message;
            }

            return Strings.EetUnexpectedError;
        }
    }
}
