/*
 * Answers document-level questions about payment, rounding, VAT and template dates. These include
 * whether a cash register or bank account is needed, whether cash rounding applies, the
 * reverse-charge sums per VAT rate, and which date drives VAT. Most answers depend on the
 * document's runtime type and interfaces, so when a document implements several, the order of the
 * type tests decides the result.
 */
using System.Linq;
using System.Linq.Expressions;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Extensions;
using Velsara.DocumentTemplateVariables.Resources;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;
using Velsara.Print.DataTypes;
using Pohoda.Core;
using DocumentTemplate = Velsara.DocumentTemplateVariables.Resources.DocumentTemplate;

namespace Pohoda.Core.Extensions
{
	public static class DocumentExtensions
	{
		public static bool IsCashRegisterAllowedForTypeOfDocument(this IAccountableDocument document)
		{
			return !(document is SaleVoucher) && !(document is ReceivedInvoice);
		}

		public static bool IsCashRegisterRequired(this IAccountableDocument document)
		{
			// Sale vouchers and received invoices are ruled out first, so a document of either
			// type needs no register, even when it is a cash transaction.
			if (!document.IsCashRegisterAllowedForTypeOfDocument())
			{
				return false;
			}

			if (document is ICashTransaction)
			{
				return true;
			}

			var paymentTypeSupport = document as IPaymentTypeSupport;
			if (paymentTypeSupport == null)
			{
				return false;
			}

			return paymentTypeSupport.HasCashPaymentType();
		}

		public static bool IsBankAccountRequired(this IAccountableDocument document)
		{
			// Sale vouchers are decided by their payments before the IBankAccountSupport test, and
			// one payment that needs a bank account is enough.
			if (document is SaleVoucher saleVoucher)
			{
				return saleVoucher.SaleVoucherPayments.Any(x => x.HasPaymentTypeWithBankAccountNeeded());
			}

			if (!(document is IBankAccountSupport))
			{
				return false;
			}

			var paymentTypeSupport = document as IPaymentTypeSupport;
			if (paymentTypeSupport == null)
			{
				return false;
			}

			return !paymentTypeSupport.HasCashPaymentType();
		}

		public static bool ShouldRoundDocumentByCashConsideredPaymentTypeOrForeignCurrency(this IDocument document)
		{
			switch (document)
			{
				// The foreign-currency case comes first, so a foreign-currency cash transaction is
				// not rounded.
				case IForeignCurrencyDocument foreignCurrencyDocument when foreignCurrencyDocument.IsDocumentInForeignCurrency:
					return false;
				case ICashTransaction _:
					return true;
				case SaleVoucher saleVoucher:
				{
					// First throws when the voucher has no payments, and only the first payment's
					// type decides rounding.
					var firstPayment = saleVoucher.SaleVoucherPayments.First();
					var paymentType = firstPayment.GetPaymentType();
					return paymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesForDocumentRoundingMath2One);
				}

				case IPaymentTypeSupport paymentTypeSupport:
					return paymentTypeSupport.HasCashAndTicketConsideredPaymentType();
				default:
					return false;
			}
		}

		public static SumItemWithReverseCharge GetSumItemWithReverseCharge<TDocument, TDocumentItem>(TDocument document)
			where TDocument : Document<TDocumentItem>, new()
			where TDocumentItem : DocumentItem, new()
		{
			if (document?.Items == null || !document.Items.Any() || App.Session.VatRateItems == null || !App.Session.VatRateItems.Any())
			{
				// Without items or VAT rate items the result is null, and with items but none
				// reverse-charged it is a sum object with the flag unset.
				return null;
			}

			var sumItemWithReverseCharge = new SumItemWithReverseCharge();
			foreach (var item in document.Items.Where(t => t.ReverseCharge))
			{
				// The flag is set for every reverse-charge item, even one whose rate has no entry
				// or a key other than low, high or third and so adds to no sum. For example, items
				// of 100 at low and 50 at high give PriceLow 100 and PriceHigh 50.
				sumItemWithReverseCharge.ReverseCharge = true;
				var property = App.Session.VatRateItems.Find(x => x.VatSort == item.RateVAT);
				switch (property?.Key)
				{
					case "low":
						sumItemWithReverseCharge.PriceLow += item.Price;
						break;
					case "high":
						sumItemWithReverseCharge.PriceHigh += item.Price;
						break;
					case "third":
						sumItemWithReverseCharge.PriceThird += item.Price;
						break;
				}
			}

			return sumItemWithReverseCharge;
		}

		public static System.DateTime DetermineDocumentDateForVatCalculation(this IDocument document)
		{
			// The expression is compiled on every call, and the cast unboxes its result. This
			// works because DateTax is only chosen when it has a value.
			return (System.DateTime) DetermineDocumentDatePropertyForVatCalculation(document).Compile().Invoke(document);
		}

		public static Expression<System.Func<IDocument, object>> DetermineDocumentDatePropertyForVatCalculation(this IDocument document)
		{
			if (document is IDateTaxSupport dateTaxDocument && dateTaxDocument.DateTax != null)
			{
				// DateTax is used only when the document supports it and has it set, and otherwise
				// the plain document date is read.
				return (Expression<System.Func<IDocument, object>>) (d => ((IDateTaxSupport) d).DateTax);
			}

			return (Expression<System.Func<IDocument, object>>) (d => d.Date);
		}

		public static System.Collections.Generic.List<VariableDefinitionSourceValue<System.DateTime>> GetSourceVariablesForText(this IDocument document)
		{
			var variablesValues = new System.Collections.Generic.List<VariableDefinitionSourceValue<System.DateTime>>
			{
				new VariableDefinitionSourceValue<System.DateTime>
				{
					// The document date is always present and is the default variable, while due
					// and tax dates are added only for the matching document types.
					Name = DocumentTemplate.DocumentTemplateDateVariable_Date,
					Value = document.Date,
					IsDefault = true
				}
			};

			if (document is DataModels.Interfaces.IDocumentWithLiquidations documentWithLiquidations)
			{
				variablesValues.Add(new VariableDefinitionSourceValue<System.DateTime>
				{
					Name = DocumentTemplate.DocumentTemplateDateVariable_DueDate,
					Value = documentWithLiquidations.DateDue
				});
			}

			if (document is IssuedInvoice issuedInvoice)
			{
				variablesValues.Add(new VariableDefinitionSourceValue<System.DateTime>
				{
					Name = DocumentTemplate.DocumentTemplateDateVariable_TaxDate,
					Value = issuedInvoice.DateTax ?? issuedInvoice.Date
				});
			}

			return variablesValues;
		}

		public static bool HasItemWithVatPayerData(this IDocument document)
		{
			// A null document or a null item list gives false.
			return document?.Items?.Any(i => i.HasVatPayerData()) == true;
		}
	}
}
