/*
 * Thrown when the sale amounts cannot be calculated from document items.
 */
using System;

namespace Velsara.Eet.Exceptions
{
    public class EetCalculationException : Exception
    {
        public EetCalculationException(string message)
            : base(message)
        { }
    }
}
