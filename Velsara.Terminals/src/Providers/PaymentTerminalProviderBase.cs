/*
 * Base for providers that list selectable payment terminals. It supplies one shared
 * PaymentTerminal per named type, plus a not-selected entry whose type is null. Subclasses
 * implement GetSupportedPaymentTerminals to return their own list.
 */
using System.Collections.Generic;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models;
using Velsara.Terminals.Resources;

namespace Velsara.Terminals.Providers
{
    public abstract class PaymentTerminalProviderBase : IPaymentTerminalProvider
    {
        /// <summary>
        /// The not-selected text is read from resources only once, during static initialization, so
        /// it follows the UI culture in effect at that moment. Later culture changes do not update
        /// it.
        /// </summary>
        protected static readonly PaymentTerminal PaymentTerminalNotSelected = new PaymentTerminal { PaymentTerminalType = null, Value = Strings.NotSelected };
        /// <summary>
        /// These static instances are shared by every provider and have public setters. A change to
        /// one is therefore visible in every list that contains it.
        /// </summary>
        protected static readonly PaymentTerminal PaymentTerminalYomaniKbSmartPay = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.YomaniKbSmartPay, Value = "YOMANI KB SmartPay" };
        protected static readonly PaymentTerminal PaymentTerminalIngenicoCsob = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.IngenicoCsob, Value = "Ingenico ČSOB" };
        protected static readonly PaymentTerminal PaymentTerminalIngenicoUnicredit = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.IngenicoUnicredit, Value = "Ingenico Unicredit" };
        protected static readonly PaymentTerminal PaymentTerminalYomaniKb = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.YomaniKb, Value = "YOMANI KB" };
        protected static readonly PaymentTerminal PaymentTerminalSunmiNexo = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.SunmiNexo, Value = "Sunmi Nexo" };
        protected static readonly PaymentTerminal PaymentTerminalNexgoComGate = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.NexgoComGate, Value = "NEXGO ComGate" };
        protected static readonly PaymentTerminal PaymentTerminalPaxCsob = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.PaxCsob, Value = "PAX ČSOB" };
        protected static readonly PaymentTerminal PaymentTerminalIngenicoMoneta = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.IngenicoMoneta, Value = "Ingenico MONETA" };
        protected static readonly PaymentTerminal PaymentTerminalIngenicoCsGpe = new PaymentTerminal { PaymentTerminalType = PaymentTerminalTypeEnum.IngenicoCsGpe, Value = "Ingenico ČS GPE" };

        public abstract List<PaymentTerminal> GetSupportedPaymentTerminals();
    }
}
