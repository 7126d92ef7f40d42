/*
 * Lists the payment terminals the app offers, starting with the not-selected entry. The list is
 * cached in a static field. So although the class is registered as multi-instance, every instance
 * returns the same list object after the first call.
 */
using Pohoda.Core.Util;
using Velsara.Terminals.Models;
using Velsara.Terminals.Providers;
using System.Collections.Generic;

namespace Pohoda.Core.Services.PaymentTerminal
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class PaymentTerminalProvider : PaymentTerminalProviderBase
    {
        static List<Velsara.Terminals.Models.PaymentTerminal> paymentTerminals = null;

        public override List<Velsara.Terminals.Models.PaymentTerminal> GetSupportedPaymentTerminals()
        {
            if (paymentTerminals != null)
            {
                return paymentTerminals;
            }

            List<Velsara.Terminals.Models.PaymentTerminal> supportedPaymentTerminals = new List<Velsara.Terminals.Models.PaymentTerminal>()
            {
                PaymentTerminalProviderBase.PaymentTerminalNotSelected,
                PaymentTerminalProviderBase.PaymentTerminalIngenicoCsob,
                PaymentTerminalProviderBase.PaymentTerminalYomaniKb,
                PaymentTerminalProviderBase.PaymentTerminalYomaniKbSmartPay,
                PaymentTerminalProviderBase.PaymentTerminalSunmiNexo,
            };

            // Callers receive the cached list itself, so any change they make to it shows up in
            // later calls.
            paymentTerminals = supportedPaymentTerminals;
            return supportedPaymentTerminals;
        }
    }
}
