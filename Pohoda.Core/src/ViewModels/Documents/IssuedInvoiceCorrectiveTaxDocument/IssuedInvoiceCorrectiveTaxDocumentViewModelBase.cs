/*
 * Specializes the issued-invoice document view model for corrective tax documents by narrowing its
 * generic types and changing a few behaviours. It locks the foreign currency against editing and
 * lets cash-transaction liquidations be added only behind a feature switch, on top of the base
 * rule. It opens the transfer dialog without any options and raises the missing-IBAN alert only
 * for a positive document total.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

/// <summary>
/// ViewModel pro fakturu
/// </summary>
public abstract class IssuedInvoiceCorrectiveTaxDocumentViewModelBase<TIssuedInvoiceCorrectiveTaxDocument, TLiquidationViewModel, TDocumentViewModel, TDocumentFactory, TDocumentItemViewModel, TNumericalSerie, TLiquidation>
    : IssuedInvoiceViewModelBase<TIssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, TLiquidationViewModel, TDocumentViewModel, TNumericalSerie, TDocumentFactory, TDocumentItemViewModel, TLiquidation>
    where TIssuedInvoiceCorrectiveTaxDocument : IssuedInvoiceCorrectiveTaxDocumentBase, new()
    where TLiquidationViewModel : IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModelBase<TIssuedInvoiceCorrectiveTaxDocument, TLiquidation>
    where TDocumentViewModel : AccountableDocumentViewModelBase<TIssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, TDocumentViewModel, TNumericalSerie, TDocumentFactory, TDocumentItemViewModel>
    where TDocumentFactory : DataFactory.IssuedInvoiceFactoryBase<TIssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>, new()
    where TDocumentItemViewModel : DocumentItemViewModelBase<TIssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, TDocumentFactory>
    where TNumericalSerie : NumericalSeriesBase, new()
    where TLiquidation : IssuedInvoiceLiquidationBase, new()
{
    /// <summary>
    /// Shows the transfer dialog with its title only, because no choice is ever added to the list.
    /// </summary>
    protected override async Task ShowDocumentTransferChoiceDialog()
    {
        var choices = new System.Collections.Generic.List<ChoiceDialogItem<ItemDetailChoiceEnum>>();

        ChoiceDialogArgs<ItemDetailChoiceEnum> choiceArgs = ChoiceDialogArgs.CreateWithTitle(
            SharedStrings.TransferDocument, choices, true);

        await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceArgs);
    }

    /// <summary>
    /// The foreign currency of a corrective document can never be edited, whatever the base class
    /// allows.
    /// </summary>
    public override bool IsForeignCurrencyEditable => false;

    /// <summary>
    /// Both conditions must hold. If the feature detection is false, the &amp;&amp; stops and the
    /// base check is never evaluated.
    /// </summary>
    public override bool CanAddCashTransactionLiquidation =>
        AppFeatureDetection.IsCorrectiveTaxDocumentLiquidationWithCashTransactionEnabled
        && base.CanAddCashTransactionLiquidation;

    /// <summary>
    /// Shows the alert only when the missing-IBAN icon is visible and there is an amount to pay.
    /// </summary>
    protected override async Task ShowMissingIbanInfo()
    {
        // A positive amount in either currency is enough. For example, a total with VAT of 0 and a
        // foreign total of 50 still alerts. Zero or negative totals in both currencies suppress
        // the alert even while the icon is visible.
        if (IsMissingIbanIconVisible
            && (Data.TotalPriceWithVAT > Decimal.Zero
                || Data.TotalPriceInForeignCurrency > Decimal.Zero)
        )
        {
            await UserInteractionService.ShowAlertAsync(SharedStrings.MissingIbanInfo);
        }
    }
}
