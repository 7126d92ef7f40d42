/*
 * An exception carrying an ErrorType, which is stored in the exception's Data dictionary under a
 * fixed key.
 */
using Velsara.Common.Extensions;
using Velsara.Eet.Constants;
using System;

namespace Velsara.Eet.Exceptions
{
    public class EetException : Exception
    {
        private const string EetErrorName = "EetError";

        public EetException(ErrorType error, string message)
            : base(message)
        {
            this.EetError = error;
        }

        public ErrorType EetError
        {
            get { return (ErrorType)this.Data.GetValueOrDefault(EetErrorName); }
            // The private setter keeps the error type fixed after construction.
            private set { this.Data[EetErrorName] = value; }
        }
    }
}
