/*
 * Builds log records from logged messages. Both public overloads use the private builder, which
 * copies the direction and the ASCII text of the message. The response overload also copies the
 * terminal timestamp.
 */
using Velsara.Terminals.Interfaces.Log;
using Velsara.Terminals.Models.Log;

namespace Velsara.Terminals.Extensions
{
	internal static class LoggableExtensions
	{
		internal static IPaymentTerminalLogData CreateLogData(this ILoggableRequest loggableRequest)
		{
			// The cast is required, because without it overload resolution would pick this same
			// method and recurse.
			return CreateLogData((ILoggableMessage)loggableRequest);
		}

		internal static IPaymentTerminalLogData CreateLogData(this ILoggableResponse loggableResponse)
		{
			IPaymentTerminalLogData paymentTerminalLogData = CreateLogData((ILoggableMessage)loggableResponse);
			paymentTerminalLogData.TerminalTimestamp = loggableResponse.TerminalTimestamp;

			return paymentTerminalLogData;
		}

		private static IPaymentTerminalLogData CreateLogData(ILoggableMessage loggableMessage)
		{
			return new PaymentTerminalLogData()
			{
				CommunicationDirection = loggableMessage.CommunicationDirection,
				Message = loggableMessage.MessageDataInAscii
			};
		}
	}
}
