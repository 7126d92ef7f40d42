/*
 * A document with liquidations that points by identifier to the document it corrects.
 */
using Pohoda.Core.DataModels.Interfaces;
using System;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IIssuedInvoiceCorrectiveTaxDocument :
        Interfaces.IDocumentWithLiquidations
    {
        Guid CorrectedDocumentGuid { get; set; }
    }
}
