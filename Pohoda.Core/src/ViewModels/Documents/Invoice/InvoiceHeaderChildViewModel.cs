/*
 * Keeps the invoice header consistent when its date, business partner, items or data change.
 * SetDateAsync sets the new document date, then adjusts the numerical series, VAT calculation
 * method, order date, due date and tax date to match. If no valid series can be loaded, it rolls
 * the date back. A partner change updates the payment type and, when the partner has a due-date
 * limit, the due date. Removing items forces online saving when any item comes from a received
 * order.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
	public class InvoiceHeaderChildViewModel : DocumentWithLiquidationHeaderChildViewModelBase<
		Pohoda.Core.DataModels.Documents.Invoice, 
		InvoiceItem,
		InvoiceViewModel,
		InvoiceNumericalSerie,
		InvoiceFactory,
		InvoiceItemViewModel,
		InvoiceLiquidation,
		InvoiceLiquidationViewModel>
	{
		public InvoiceHeaderChildViewModel(InvoiceViewModel parent) : base(parent)
		{
		}

		public override async Task SetDateAsync(DateTime date)
		{
			if (Parent == null)
				return;

			if (Parent.Data.Date == date)
				return;

			var prevDate = Parent.Data.Date;
			Parent.Data.Date = date;
			var prevDocNumber = Parent.Data.DocumentNumber;
			// The current series is kept only while its ValidFrom to ValidTo range covers the new
			// date. For example, a series valid for one calendar year forces a switch once the
			// date moves into the next year.
			if (Parent.ActualNumericalSerie == null || Parent.ActualNumericalSerie.ValidFrom > date ||
			   Parent.ActualNumericalSerie.ValidTo < date)
			{
				if (Parent.DefaultNumericalSerie != null && Parent.DefaultNumericalSerie.ValidFrom <= date && Parent.DefaultNumericalSerie.ValidTo >= date)
				{
					//ak existuje prednastavena rada a je platna na novy den, pouzi prednastavenu...
					Parent.Data.DocumentNumber = Parent.DefaultDocumentNumber;
					Parent.ActualNumericalSerie = Parent.DefaultNumericalSerie;
					//osetri prevod symvar podla doc.cislo
					Mvx.IoCProvider.Resolve<InvoiceService>().LoadSymVar(Parent.Data, prevDocNumber);
				}
				else
				{
					//inak zrus priebezny request a nahraj novu
					Parent.NumericalSerieTokenSource?.Cancel();
					// Cancelling the previous token first keeps an earlier, still-running series
					// load from overwriting this one. If this load fails, the date is restored and
					// nothing else is recalculated.
					Parent.NumericalSerieTokenSource = new CancellationTokenSource();
					var result = await Parent
						.LoadNumericalSerie(Parent.NumericalSerieTokenSource.Token).ConfigureAwait(true);
					if (!result.IsOk)
					{
						Parent.Data.Date = prevDate;
						return;
					}
				}
			}

			CheckAndSetVatCalculationMethodOnDateChange(nameof(Parent.Data.Date));

			// An order date whose day falls after the new document day, compared by date only, is
			// cleared and the user is told.
			if (Parent.Data.DateOrder != null && Parent.Data.DateOrder.Value.Date > Parent.Data.Date.Date)
			{
				Parent.Data.DateOrder = null;
				await UserInteractionService.ShowMessageAsync(SharedStrings.DocDateOrderError);
			}

			// The due date is recomputed from the new date for an issued invoice, and the tax date
			// follows the document date.
			Parent.Data.DateDue = await DocumentHelper.GetDueDate(Parent.Data.Date, Parent.Data.Guid, InvoiceTypeEnum.IssuedInvoice, Parent.Data.BusinessPartnerGuid);
			Parent.Data.DateTax = date;
		}

		public override async Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
		{
			await base.OnBusinessPartnerChanged(businessPartner);
			UpdatePaymentTypeByBusinessPartner(businessPartner);
			// Without a partner due-date limit, the existing due date is left as it is.
			if (businessPartner.DueDateLimit == null)
				return;
			Parent.Data.DateDue = 
					await DocumentHelper.GetDueDate(Parent.Data.Date, Parent.Data.Guid, InvoiceTypeEnum.IssuedInvoice, Parent.Data.BusinessPartnerGuid);
		}

		protected override void RemoveItemsAndRecalculate()
		{
			if (Parent.Data.Items.Any(x => x.HasReceivedOrder))
			{
				Parent.ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
			}

			base.RemoveItemsAndRecalculate();
		}

		public override void HandleDataChange(ParentDataChanged e)
		{
			base.HandleDataChange(e);

			if (e.Property == nameof(Parent.Data.DateTax))
			{
				CheckAndSetVatCalculationMethodOnDateChange(nameof(Parent.Data.DateTax));
			}
		}
	}
}
