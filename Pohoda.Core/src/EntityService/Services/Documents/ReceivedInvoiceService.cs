/*
 * Adapts the shared invoice service to received invoices, with their own item, liquidation,
 * repository and filter types. It overrides only the received-document flag, the registration
 * number types and the variable-symbol hooks; everything else is inherited.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using SQLite;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using ServiceStack;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class ReceivedInvoiceService : InvoiceServiceBase<ReceivedInvoice, ReceivedInvoiceItem, ReceivedInvoiceLiquidation, ReceivedInvoiceRepository, ReceivedInvoiceLiquidationRepository, ReceivedInvoiceAgendaFilterModel>
    {
        /// <summary>
        /// Marks these invoices as received documents for the shared base logic.
        /// </summary>
        public override bool IsReceivedDocument => true;

        /// <summary>
        /// An iterator, so each enumeration yields a fresh one-element sequence containing Batch.
        /// </summary>
        public override IEnumerable<RegistrationNumberType> SupportedRegistrationNumberTypes
        {
            get
            {
                // Only batch registration numbers apply.
                yield return RegistrationNumberType.Batch;
            }
        }

        /// <summary>
        /// Received invoices never get a variable symbol generated, so the three variable-symbol
        /// overrides do nothing.
        /// </summary>
        public override Task SetVariableSymbolIfNeeded(ReceivedInvoice document, DocumentVariableSymbolSourceEnum businessPartnerDocumentVariableSymbolSource, string prevDocNumber)
        {
            // Returning an already completed task lets awaiting callers continue at once, without
            // reading the document or prevDocNumber.
            return Task.CompletedTask;
        }

        public override Task SetVariableSymbol(ReceivedInvoice document, DocumentVariableSymbolSourceEnum businessPartnerDocumentVariableSymbolSource, CancellationToken token = default)
        {
            // The cancellation token is ignored because no work is started.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The empty body leaves the document unchanged, so it keeps whatever variable symbol it
        /// already has.
        /// </summary>
        public override void SetVariableSymbolFromDocumentNumber(ReceivedInvoice document)
        {
        }
    }
}
