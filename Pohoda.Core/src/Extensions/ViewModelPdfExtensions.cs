/*
 * Extension methods on IViewModel that let a screen choose and produce PDF reports for business
 * documents. Each document-specific picker builds choice items whose actions call the share
 * methods, and ShowReportTypePicker shows them in a titled choice dialog that runs the picked
 * action. Every share method first checks the print right and returns quietly if it is denied. It
 * then runs the work under a progress indicator, gets a sharing service from the IoC container or
 * DocumentSharingServiceProvider, and shows the result message as an alert when the result is not
 * OK. The only shared state is the static EnglishCultureInfo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.Services.DocumentSharing;
using Pohoda.Core.Services.FileSharing;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels;
using Velsara.Common.Util;

namespace Pohoda.Core.Extensions
{
	public static class ViewModelPdfExtensions
	{
		
		/// <summary>
		/// Culture passed by the "in English" choices; the other choices pass null and leave the
		/// report culture to the sharing service. GetCultureInfo returns a cached read-only
		/// instance, so sharing it statically is fine.
		/// </summary>
		public static readonly CultureInfo EnglishCultureInfo = CultureInfo.GetCultureInfo("en-GB");
		
		

		#region Invoice

		/// <summary>
		/// Offers four choices: the default invoice report and a bill of delivery, each in the
		/// default culture and in English. Both default-report entries carry ShowInvoice, so the
		/// enum value marks the report kind, not the language.
		/// </summary>
		public static async Task ShowInvoicePdfReportTypePicker(this IViewModel viewModel, Invoice invoice, FileShareTypeEnum shareType)
		{
			// The lambdas capture viewModel, invoice and shareType and run only when the user
			// picks that entry. Bill of delivery calls must name the item type explicitly because
			// the generic constraints cannot infer it.
			var actions = Enumerables.Create(
				ChoiceDialogItem.Create<InvoicePdfTypeToShareChoiceEnum>(SharedStrings.InvoiceFV, InvoicePdfTypeToShareChoiceEnum.ShowInvoice, async () => await viewModel.ShareDefaultPdfReportAsync(invoice, shareType)),
				ChoiceDialogItem.Create<InvoicePdfTypeToShareChoiceEnum>(SharedStrings.PrintInvoiceInEnglish, InvoicePdfTypeToShareChoiceEnum.ShowInvoice, async () => await viewModel.ShareDefaultPdfReportAsync(invoice, shareType, EnglishCultureInfo)),
				ChoiceDialogItem.Create<InvoicePdfTypeToShareChoiceEnum>(SharedStrings.BillOfDelivery, InvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<Invoice, InvoiceItem>(invoice, shareType)),
				ChoiceDialogItem.Create<InvoicePdfTypeToShareChoiceEnum>(SharedStrings.PrintBillOfDeliveryInEnglish, InvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<Invoice, InvoiceItem>(invoice, shareType, EnglishCultureInfo))
			);
			
			await ShowReportTypePicker(shareType, actions);
		}

		#endregion

		#region ReceivedOrder

		/// <summary>
		/// Same four-entry pattern as the invoice picker, using ReceivedOrderItem as the
		/// bill-of-delivery item type.
		/// </summary>
		public static async Task ShowReceivedOrderPdfReportTypePicker(this IViewModel viewModel, ReceivedOrder receivedOrder, FileShareTypeEnum shareType)
		{
			var actions = Enumerables.Create(
				ChoiceDialogItem.Create<ReceivedOrderPdfTypeToShareChoiceEnum>(SharedStrings.OrderConfirmation, ReceivedOrderPdfTypeToShareChoiceEnum.ShowReceivedOrder, async () => await viewModel.ShareDefaultPdfReportAsync(receivedOrder, shareType)),
				ChoiceDialogItem.Create<ReceivedOrderPdfTypeToShareChoiceEnum>(SharedStrings.PrintReceivedOrderInEnglish, ReceivedOrderPdfTypeToShareChoiceEnum.ShowReceivedOrder, async () => await viewModel.ShareDefaultPdfReportAsync(receivedOrder, shareType, EnglishCultureInfo)),
				ChoiceDialogItem.Create<ReceivedOrderPdfTypeToShareChoiceEnum>(SharedStrings.BillOfDelivery, ReceivedOrderPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<ReceivedOrder, ReceivedOrderItem>(receivedOrder, shareType)),
				ChoiceDialogItem.Create<ReceivedOrderPdfTypeToShareChoiceEnum>(SharedStrings.PrintBillOfDeliveryInEnglish, ReceivedOrderPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<ReceivedOrder, ReceivedOrderItem>(receivedOrder, shareType, EnglishCultureInfo))
			);

			await ShowReportTypePicker(shareType, actions);
		}

		#endregion

		#region AdvanceInvoice

		/// <summary>
		/// Same four-entry pattern, using AdvanceInvoiceItem as the bill-of-delivery item type.
		/// </summary>
		public static async Task ShowAdvanceInvoicePdfReportTypePicker(this IViewModel viewModel, AdvanceInvoice advanceInvoice, FileShareTypeEnum shareType)
		{
			var actions = Enumerables.Create(
				ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>(SharedStrings.AdvanceInvoice, AdvanceInvoicePdfTypeToShareChoiceEnum.ShowAdvanceInvoice, async () => await viewModel.ShareDefaultPdfReportAsync(advanceInvoice, shareType)),
				ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>(SharedStrings.PrintAdvanceInvoiceInEnglish, AdvanceInvoicePdfTypeToShareChoiceEnum.ShowAdvanceInvoice, async () => await viewModel.ShareDefaultPdfReportAsync(advanceInvoice, shareType, EnglishCultureInfo)),
				ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>(SharedStrings.BillOfDelivery, AdvanceInvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<AdvanceInvoice, AdvanceInvoiceItem>(advanceInvoice, shareType)),
				ChoiceDialogItem.Create<AdvanceInvoicePdfTypeToShareChoiceEnum>(SharedStrings.PrintBillOfDeliveryInEnglish, AdvanceInvoicePdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<AdvanceInvoice, AdvanceInvoiceItem>(advanceInvoice, shareType, EnglishCultureInfo))
			);
			
			await ShowReportTypePicker(shareType, actions);
		}

		#endregion

		#region IssueSlip

		/// <summary>
		/// Same four-entry pattern, using IssueSlipItem as the bill-of-delivery item type.
		/// </summary>
		public static async Task ShowIssueSlipPdfReportTypePicker(this IViewModel viewModel, IssueSlip issueSlip, FileShareTypeEnum shareType)
		{

			var actions = Enumerables.Create(
				ChoiceDialogItem.Create<IssueSlipPdfTypeToShareChoiceEnum>(SharedStrings.IssueSlipTitle, IssueSlipPdfTypeToShareChoiceEnum.ShowIssueSlip, async () => await viewModel.ShareDefaultPdfReportAsync(issueSlip, shareType)),
				ChoiceDialogItem.Create<IssueSlipPdfTypeToShareChoiceEnum>(SharedStrings.PrintIssueSlipInEnglish, IssueSlipPdfTypeToShareChoiceEnum.ShowIssueSlip, async () => await viewModel.ShareDefaultPdfReportAsync(issueSlip, shareType, EnglishCultureInfo)),
				ChoiceDialogItem.Create<IssueSlipPdfTypeToShareChoiceEnum>(SharedStrings.BillOfDelivery, IssueSlipPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<IssueSlip, IssueSlipItem>(issueSlip, shareType)),
				ChoiceDialogItem.Create<IssueSlipPdfTypeToShareChoiceEnum>(SharedStrings.PrintBillOfDeliveryInEnglish, IssueSlipPdfTypeToShareChoiceEnum.ShowBillOfDelivery, async () => await viewModel.ShareBillOfDeliveryPdfReportAsync<IssueSlip, IssueSlipItem>(issueSlip, shareType, EnglishCultureInfo))
			);
			
			await ShowReportTypePicker(shareType, actions);
		}

		#endregion
		
		#region SaleVoucher
		
		/// <summary>
		/// Only two entries here, the default report and its English variant; no bill of delivery
		/// is offered for sale vouchers.
		/// </summary>
		public static async Task ShowSaleVoucherPdfReportTypePicker(this IViewModel viewModel, SaleVoucher saleVoucher, FileShareTypeEnum shareType)
		{

			var actions = Enumerables.Create(
				ChoiceDialogItem.Create<SaleVoucherPdfTypeToShareChoiceEnum>(SharedStrings.SaleVoucher, SaleVoucherPdfTypeToShareChoiceEnum.ShowSaleVoucher, async () => await viewModel.ShareDefaultPdfReportAsync(saleVoucher, shareType)),
				ChoiceDialogItem.Create<SaleVoucherPdfTypeToShareChoiceEnum>(SharedStrings.SaleVoucherInEnglish, SaleVoucherPdfTypeToShareChoiceEnum.ShowSaleVoucher, async () => await viewModel.ShareDefaultPdfReportAsync(saleVoucher, shareType, EnglishCultureInfo))
				);
			
			await ShowReportTypePicker(shareType, actions);
		}
		#endregion
		
		/// <summary>
		/// Shared by all pickers; the generic TValue lets each picker keep its own choice enum.
		/// </summary>
		private static async Task ShowReportTypePicker<TValue>(FileShareTypeEnum shareType, IEnumerable<ChoiceDialogItem<TValue>> actions)
		{
            // Maps the share type to the dialog title, for example SendByEmail gives
            // ListItemActionSendByEmail. Any unlisted value falls back to the same title as
            // Export.
            var title = shareType switch
            {
                FileShareTypeEnum.View => SharedStrings.ListItemActionPreview,
                FileShareTypeEnum.Export => SharedStrings.ListItemActionShare,
                FileShareTypeEnum.SendByEmail => SharedStrings.ListItemActionSendByEmail,
                _ => SharedStrings.ListItemActionShare
            };
			var args = ChoiceDialogArgs.CreateWithTitle(title, actions, true);
			// The dialog service both shows the choices and runs the picked item's action, so this
			// await covers the selected report generation too.
			await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(args);
		}

		#region Default

		/// <summary>
		/// Thin wrapper that forwards with no culture, so the sharing service picks the language.
		/// </summary>
		public static async Task ShareDefaultPdfReport<TDocument>(this IViewModel viewModel, TDocument document, FileShareTypeEnum shareType) where TDocument : IDocument
		{
			await viewModel.ShareDefaultPdfReportAsync(document, shareType);
		}
		/// <summary>
		/// A null cultureInfo means the default culture; the English picker entries pass
		/// EnglishCultureInfo.
		/// </summary>
		public static async Task ShareDefaultPdfReportAsync<TDocument>(this IViewModel viewModel, TDocument document, FileShareTypeEnum shareType, CultureInfo cultureInfo = null) where TDocument : IDocument
		{
			// A denied print right ends the call silently, with no alert or progress indicator.
			if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecutePrint())
				return;

			// The using block disposes the indicator when the block ends, including when an
			// exception escapes. Because the alert is awaited inside the block, the indicator
			// stays up until the alert finishes.
			using (viewModel.DoWithProgressIndicator(SharedStrings.LoadingCreateDocumentPreview))
			{
				// The provider chooses a sharing service suited to the concrete document.
				var sharingService = await DocumentSharingServiceProvider.CreateSharingService(document);
				var result = await sharingService.ShareDefaultDocumentReport(shareType, cultureInfo);
				
				if (!result.IsOk)
					await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.Message);
			}
		}

		/// <summary>
		/// Unlike the default report, the service here is resolved from the container by closed
		/// generic type. For example, an Invoice call resolves
		/// IBillOfDeliverySharingService&lt;Invoice&gt;, so a registration must exist for each
		/// document type used.
		/// </summary>
		public static async Task ShareBillOfDeliveryPdfReportAsync<TDocument, TDocumentItem>(this IViewModel viewModel, TDocument document, FileShareTypeEnum shareType, CultureInfo cultureInfo = null)
			where TDocument : Document<TDocumentItem>, new()
			where TDocumentItem : DocumentItem, new()
		{
			if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecutePrint())
				return;

			using (viewModel.DoWithProgressIndicator(SharedStrings.LoadingCreateDocumentPreview))
			{
				var result = await Mvx.IoCProvider.Resolve<IBillOfDeliverySharingService<TDocument>>().ShareBillOfDeliveryPdfReport(document, shareType, cultureInfo);

				if (!result.IsOk)
					await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.Message);
			}
		}

		#endregion

		#region Redundant
		/// <summary>
		/// Fire-and-forget form: being async void, callers cannot await it, and an exception after
		/// the first await is raised on the synchronization context rather than returned to the
		/// caller.
		/// </summary>
		public static async void ViewDefaultPdfReport<TDocument, TDocumentItem>(this IViewModel viewModel, TDocument document) where TDocument : Document<TDocumentItem>, new() where TDocumentItem : DocumentItem, new()
			 => await viewModel.ViewDefaultPdfReportAsync<TDocument, TDocumentItem>(document);

		/// <summary>
		/// Same flow as ShareDefaultPdfReportAsync but fixed to View and with no culture argument.
		/// </summary>
		public static async Task ViewDefaultPdfReportAsync<TDocument, TDocumentItem>(this IViewModel viewModel, TDocument document) where TDocument : Document<TDocumentItem>, new() where TDocumentItem : DocumentItem, new()
		{
			if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecutePrint())
				return;

			using (viewModel.DoWithProgressIndicator(SharedStrings.LoadingCreateDocumentPreview))
			{
				var sharingService = await DocumentSharingServiceProvider.CreateSharingService(document);
				var result = await sharingService.ShareDefaultDocumentReport(FileShareTypeEnum.View);
				
				if (!result.IsOk)
					await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.Message);
			}
		}

		/// <summary>
		/// Fire-and-forget form of the export call, with the same async void behaviour as
		/// ViewDefaultPdfReport.
		/// </summary>
		public static async void ExportDefaultPdfReport<TDocument, TDocumentItem>(this IViewModel viewModel, TDocument document) where TDocument : Document<TDocumentItem>, new() where TDocumentItem : DocumentItem, new()
			=> await viewModel.ExportDefaultPdfReportAsync<TDocument, TDocumentItem>(document);

		/// <summary>
		/// Same flow as ViewDefaultPdfReportAsync but fixed to Export.
		/// </summary>
		public static async Task ExportDefaultPdfReportAsync<TDocument, TDocumentItem>(this IViewModel viewModel, TDocument document) where TDocument : Document<TDocumentItem>, new() where TDocumentItem : DocumentItem, new()
		{
			if (!await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanExecutePrint())
				return;

			using (viewModel.DoWithProgressIndicator(SharedStrings.LoadingCreateDocumentPreview))
			{
				var sharingService = await DocumentSharingServiceProvider.CreateSharingService(document);
				var result = await sharingService.ShareDefaultDocumentReport(FileShareTypeEnum.Export);
				
				if (!result.IsOk)
					await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(result.Message);
			}
		}

		#endregion
		
		/// <summary>
		/// Returns true only when the selected printer port is the PDF port and a non-blank printer
		/// name is set. If Session or DeviceSettings is null, the lifted comparison of a null int?
		/// with an int is false. The &amp;&amp; then skips the second operand, so its unguarded
		/// member access is never reached.
		/// </summary>
		public static bool IsPdfPrintSetInSettings()
		{
			return App.Session?.DeviceSettings?.SelectedPrinterPort == (int)Velsara.Print.Constants.PrinterPort.PDF &&
			       !string.IsNullOrWhiteSpace(App.Session.DeviceSettings.SelectedPrinterName);
		}

	}
}
