/*
 * Corrective tax document types for issued invoices. The generic base fixes the item type to
 * IssuedInvoiceCorrectiveTaxDocumentItem and adds the Guid of the corrected document, raising
 * change notification only on a real change. The base carries the
 * UseClassNameAsEntityDescriptionForSyncDate marker. A Slovak variant derives from it and adds
 * nothing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.Attributes;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.DataModels.Documents
{
    [UseClassNameAsEntityDescriptionForSyncDate]
    public class IssuedInvoiceCorrectiveTaxDocumentBase<TLiquidation> : IssuedInvoiceBase<IssuedInvoiceCorrectiveTaxDocumentItem, TLiquidation>, IIssuedInvoiceCorrectiveTaxDocument
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        #region Fields

        /// <summary>
        /// Holds Guid.Empty until a corrected document is assigned.
        /// </summary>
        private Guid correctedDocumentGuid;

        #endregion

        #region Properties

        [Display(ResourceType = typeof(SharedStrings), Name = "CorrectedDocumentGuid")]
        public Guid CorrectedDocumentGuid
        {
            get => correctedDocumentGuid;
            set
            {
                if (correctedDocumentGuid == value)
                {
                    return;
                }

                correctedDocumentGuid = value;

                RaisePropertyChanged();
            }
        }

        #endregion
    }

    public class SlovakIssuedInvoiceCorrectiveTaxDocumentBase<TLiquidation> : IssuedInvoiceCorrectiveTaxDocumentBase<TLiquidation>
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
    }
}
