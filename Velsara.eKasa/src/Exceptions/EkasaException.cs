/*
 * Carries an eKasa print failure as an error type, a message, a user-facing text and a list of
 * commands. The typed constructors do not pass mPohodaMessage to the base class, so that text is
 * held only in MpohodaMessage and Exception.Message keeps its default.
 */
using System;
using System.Collections.Generic;
using Velsara.eKasa.DataModels.Enums;

namespace Velsara.eKasa.Exceptions
{
    /// <summary>
    /// For EKasa print exceptions
    /// </summary>
    internal class EkasaException : Exception
    {
        public string MpohodaMessage { get; set; }

        public EkasaPrintErrorTypeEnum PrintErrorType { get; set; }

        public string ErrorMessageForUser { get; set; }

        /// <summary>
        /// List of commands to display in message to user
        /// </summary>
        public List<string> CommandList { get; set; } = new List<string>();

        public EkasaException()
        {
        }

        public EkasaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public EkasaException(EkasaPrintErrorTypeEnum ekasaPrintErrorType, string mPohodaMessage)
        {
            PrintErrorType = ekasaPrintErrorType;
            MpohodaMessage = mPohodaMessage;
        }

        /// <summary>
        /// This replaces the list created by the initializer, so passing null leaves CommandList
        /// null. No constructor sets ErrorMessageForUser.
        /// </summary>
        public EkasaException(EkasaPrintErrorTypeEnum ekasaPrintErrorType, string mPohodaMessage, List<string> commandList)
        {
            PrintErrorType = ekasaPrintErrorType;
            MpohodaMessage = mPohodaMessage;
            CommandList = commandList;
        }
    }
}
