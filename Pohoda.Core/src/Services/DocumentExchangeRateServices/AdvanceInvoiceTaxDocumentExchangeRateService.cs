/*
 * Specializes the shared exchange-rate service base for advance invoice tax documents. The class
 * body is empty, so all behavior comes from DocumentExchangeRateServiceBase closed over
 * AdvanceInvoiceTaxDocument.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using System.Collections.Immutable;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.Services.DocumentExchangeRateServices;

public class AdvanceInvoiceTaxDocumentExchangeRateService : DocumentExchangeRateServiceBase<AdvanceInvoiceTaxDocument>
{
}
