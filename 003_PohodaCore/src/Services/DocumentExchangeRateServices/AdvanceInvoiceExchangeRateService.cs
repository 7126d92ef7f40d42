using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Exchange;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using System.Collections.Immutable;
using Pohoda.Core.DataModels.Lines;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.BankAccount;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.Services.SalesTempLinesLoaders;
using Pohoda.Core.Services.VatRates;
using Pohoda.Core.Utils.Enums;
using Pohoda.Core.ViewModels.Documents.AdvanceLines;
using Pohoda.Core.ViewModels.Documents.SalesTemp;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.Localization;

namespace Pohoda.Core.Services.DocumentExchangeRateServices;

/// <summary>
/// Binds the shared exchange-rate logic to advance invoices. All behaviour is inherited from the
/// base class.
/// </summary>
public class AdvanceInvoiceExchangeRateService : DocumentExchangeRateServiceBase<AdvanceInvoice>
{
}
