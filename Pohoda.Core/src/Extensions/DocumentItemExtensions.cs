/*
 * Extension methods for document items that decide whether an item's quantity may be edited, map
 * the item's numeric VAT rate to an AlredorVatRateType, and test for VAT-payer data. Two further
 * methods copy registration number, expiration, warranty and item-template description data onto
 * printable item objects. The VAT-payer check reads the company from App.Session. The description
 * copy resolves ItemTemplateRepository from the MvvmCross IoC container on each call.
 */
using System;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Repository.Repositories;
using MvvmCross;
using Velsara.Eet.Constants;

namespace Pohoda.Core.Extensions
{
	public static class DocumentItemExtensions
	{
		/// <summary>
		/// Vraci informaci jestli lze u polozky s cislem editovat mnozstvi.
		/// </summary>
		/// <param name="documentItem">Doklad.</param>
		/// <returns>True/false.</returns>
		public static bool CanEditDocumentItemQuantityIfWithSerialNumber(this IDocumentItem documentItem)
		{
			// Items whose template type is 2 are editable whatever their serial-number setting, so
			// this check runs before any other.
			var itemHasQuantityFromTemplate = documentItem.ItemTemplateType == 2;
			if (itemHasQuantityFromTemplate)
			{
				return true;
			}

			// Item types without IRegistrationNumberTypeSupport carry no template registration
			// type, so nothing can block editing them.
			var isWithSerialSupport = documentItem as IRegistrationNumberTypeSupport;
			var hasSerialSupport = isWithSerialSupport != null;

			if (!hasSerialSupport)
			{
				//Needs to return true for InvoiceItem, AdvanceInvoiceItem, CashPaymentItem, ...
				return true;
			}

			//nedava smysl u prijate objednavky
			var isReceivedOrderItem = documentItem is ReceivedOrderItem;
			// Received order items and advance invoice items stay editable even when their
			// template uses serial numbers.
			var isAdvanceInvoiceItem = documentItem is AdvanceInvoiceItem;

			var isReceivedOrderItemWithSerialNumberOrAdvanceInvoiceitem = isReceivedOrderItem || isAdvanceInvoiceItem;

			if (isReceivedOrderItemWithSerialNumberOrAdvanceInvoiceitem)
			{
				return true;
			}

            // Only the remaining case looks at the registration type: a Batch template gives true,
            // a SerialNumber template gives false.
            var itemHasSerialNumber = isWithSerialSupport.ItemTemplateRegistrationNumberType == RegistrationNumberType.SerialNumber;

            return !itemHasSerialNumber; //Pokud nema seriove cislo, muze se editovat.
		}

		/// <summary>
		/// The RateVAT value is first checked against VatRateTypeEnum, then each of the four known
		/// rates is mapped; an undefined number or a defined but unmapped member throws
		/// ArgumentException.
		/// </summary>
		public static AlredorVatRateType GetStwVatRateTypeFromRateVat(this IDocumentItem documentItem)
		{
			if (!Enum.IsDefined(typeof(VatRateTypeEnum), documentItem.RateVAT))
			{
				throw new ArgumentException($"Specified value '{documentItem.RateVAT}' is not defined in VatRateTypeEnum.");
			}

			VatRateTypeEnum rateVatType = (VatRateTypeEnum)documentItem.RateVAT;

			switch (rateVatType)
			{
				case VatRateTypeEnum.High:
					return AlredorVatRateType.BasicVatRate;
				case VatRateTypeEnum.Low:
					return AlredorVatRateType.FirstReducedVatRate;
				case VatRateTypeEnum.Third:
					return AlredorVatRateType.SecondReducedVatRate;
				case VatRateTypeEnum.None:
					return AlredorVatRateType.ZeroVatRate;
				default:
					throw new ArgumentException($"Specified value '{rateVatType}' has not corresponding value in VatRateTypeEnum.");
			}
		}

		/// <summary>
		/// Returns true when the company is a VAT payer, and also for a non-payer company when the
		/// item carries any VAT data: the PayVAT flag, a nonzero rate, reverse charge or a positive
		/// VAT price. App.Session.Company must be set.
		/// </summary>
		public static bool IsItemInVatPayerMode(this IDocumentItem documentItem)
		{
			return App.Session.Company.PayerType == PayerTypeEnum.VatPayer ||
				   documentItem.PayVAT ||
				   documentItem.RateVAT != 0 ||
				   documentItem.ReverseCharge ||
				   documentItem.PriceVAT > 0.0m;
		}

		/// <summary>
		/// Each supported interface is checked on its own, so an item can supply any mix of
		/// registration number, expiration date and warranty; fields for unsupported interfaces are
		/// left untouched on the printable item.
		/// </summary>
		public static void SetDocumentItemToPrintableRegistrationNumber(this IDocumentItem documentItem, Velsara.Common.Interfaces.IPrintableRegistrationNumberDocumentItem pdfDocumentItem)
		{
			IRegistrationNumberSupport itemWithRegistrationNumberType = documentItem as IRegistrationNumberSupport;

			if (itemWithRegistrationNumberType != null)
			{
				if (itemWithRegistrationNumberType.ItemTemplateRegistrationNumberType.HasRegistrationNumber())
				{
					// The printable enum is assigned only when the conversion succeeds; otherwise
					// it keeps its previous value.
					if (itemWithRegistrationNumberType.ItemTemplateRegistrationNumberType.TryConvertToEnum(Velsara.Common.Constants.Enums.RegistrationNumberEnum.None, out Velsara.Common.Constants.Enums.RegistrationNumberEnum registrationNumberEnum))
					{
						pdfDocumentItem.RegistrationNumberEnum = registrationNumberEnum;
					}

					// The name is copied only when the item points to a concrete registration
					// number record.
					if (itemWithRegistrationNumberType.RegistrationNumberGuid.HasValue)
					{
						pdfDocumentItem.RegistrationNumberName = itemWithRegistrationNumberType.RegistrationNumberName;
					}
				}
			}

			if (documentItem is IRegistrationNumberWithExpirationSupport itemWithRegistrationNumberWithExpirationType)
			{
				pdfDocumentItem.ExpirationDate = itemWithRegistrationNumberWithExpirationType.ExpirationDate;
			}

			if (documentItem is DataModels.DocumentItems.IWarrantySupport itemWithWarranty)
			{
				pdfDocumentItem.WarrantyLength = itemWithWarranty.WarrantyLength;
				pdfDocumentItem.WarrantyUnit = itemWithWarranty.WarrantyUnit;
			}
		}

		/// <summary>
		/// Acts only on issued offer items, only when template descriptions are printed, and only
		/// when the item has a template guid; in every other case the printable item is left
		/// unchanged.
		/// </summary>
		public static void SetDocumentItemBriefAndDetailedDescription(this IDocumentItem documentItem, Velsara.Common.Interfaces.IBriefAndDetailedDescription pdfDocumentItem, bool isItemTemplateDescriptionPrinted)
		{
			if (!(documentItem is DataModels.DocumentItems.IssuedOfferItem))
			{
				return;
			}

			if (isItemTemplateDescriptionPrinted)
			{
				if (documentItem.ItemTemplateGuid.HasValue)
				{
					var repo = Mvx.IoCProvider.Resolve<ItemTemplateRepository>();
					var itemTemplate = repo.GetEntity(documentItem.ItemTemplateGuid.Value);

					pdfDocumentItem.BriefDescription = itemTemplate.BriefDescription;
					pdfDocumentItem.BriefDescriptionInEnglish = itemTemplate.BriefDescriptionInEnglish;
					pdfDocumentItem.DetailedDescription = itemTemplate.DetailedDescription;
					pdfDocumentItem.DetailedDescriptionInEnglish = itemTemplate.DetailedDescriptionInEnglish;
				}
			}
		}

		/// <summary>
		/// Unlike IsItemInVatPayerMode, this ignores the company's payer type, the PayVAT flag and
		/// PriceVAT, so only a nonzero rate or reverse charge counts.
		/// </summary>
		public static bool HasVatPayerData(this IDocumentItem item)
		{
			return item.RateVAT != 0 || item.ReverseCharge;
		}
	}
}
