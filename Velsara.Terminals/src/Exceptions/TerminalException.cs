/*
 * Exception for terminal errors that carries only a message, with no inner exception.
 */
using System;

namespace Velsara.Terminals.Exceptions
{
	internal class TerminalException : Exception
	{
		public TerminalException(string message)
			: base(message)
		{

		}
	}
}
