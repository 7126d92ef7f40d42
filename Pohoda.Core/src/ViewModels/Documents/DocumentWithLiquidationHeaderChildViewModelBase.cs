/*
 * Hides the payment type, bank account and cash register inputs in the header of a document with
 * liquidations, and recomputes the due date when the payment type changes. The due date comes from
 * DocumentHelper.GetDueDate. Its inputs are the parent document's date, guid, business partner and
 * payment type, plus a document type resolved from the parent view model's type.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Documents
{
    public abstract class DocumentWithLiquidationHeaderChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel> 
        : AccountableDocumentHeaderChildViewModel<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TParentDocumentViewModel : DocumentWithLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation, TLiquidationViewModel, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : Pohoda.Core.DataFactory.DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TLiquidation : Liquidation, new()
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
    {
        /// <summary>
        /// Because liquidation is based on total amount paid
        /// we don't need to know payment type
        /// </summary>
        public override bool ShowPaymentType => false;

        /// <summary>
        /// Bank account input is hidden together with payment type and cash register.
        /// </summary>
        public override bool IsBankAccountVisible => false;

        /// <summary>
        /// Cash register is not possible to enter for liquidation
        /// it is the same as with payment type
        /// </summary>
        public override bool IsCashRegisterVisible => false;

        /// <summary>
        /// The base behaviour is replaced. The new due date is written straight into
        /// Parent.Data.DateDue and nothing else on the document changes.
        /// </summary>
        public override async Task SetDueDateOnPaymentTypeChangeAsync()
        {
            var document = Parent.Data;
            // The document type is looked up from typeof(TParentDocumentViewModel), so each
            // concrete parent view model gets its own agenda's due-date rule.
            var newDueDate = await DocumentHelper.GetDueDate(Parent.Data.Date, Parent.Data.Guid, Mvx.IoCProvider.Resolve<Services.AgendaTypeResolver.IAgendaTypeResolver>().GetDocumentTypeEnumByDetailViewModel(typeof(TParentDocumentViewModel)), Parent.Data.BusinessPartnerGuid, Parent.Data.PaymentTypeGuid);
            document.DateDue = newDueDate;
        }
    }
}
