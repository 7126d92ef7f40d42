/*
 * Exposes a document's payment terminal status as an enum value.
 */
using Velsara.Terminals.Enums;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IPaymentTerminalStatusSupport
    {
        PaymentTerminalStatusEnum PaymentTerminalStatus { get; set; }
    }
}
