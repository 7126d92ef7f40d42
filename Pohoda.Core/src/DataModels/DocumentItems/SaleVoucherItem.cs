/*
 * Holds a sale voucher item's registration number, expiration date, warranty, links to a
 * received-order item and a refunded item, and its ItemEkasa data. Each setter returns early when
 * the value is unchanged and raises a property change only on a real change, so bound views are
 * not refreshed needlessly. The two guid links also raise a change for their derived Has flags,
 * which are computed and neither serialized nor stored. SaleVoucherItemEkasa carries a canceled
 * voucher number and a return type, with the same change notification.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.DocumentItems
{
	public class SaleVoucherItem : DocumentItem, IRegistrationNumberWithExpirationSupport, IRegistrationNumberSupport, IRegistrationNumberTypeSupport, IWarrantySupport
	{
		private RegistrationNumberType itemTemplateRegistrationNumberType;
		private Guid? itemEkasaGuid;
		private SaleVoucherItemEkasa itemEkasa;

		private int? warrantyLength;
		private WarrantyUnitEnum warrantyUnit;
		private Guid? registrationNumberGuid;
		private string registrationNumberName;
		private DateTime? expirationDate;
		private Guid? receivedOrderItemGuid;
		private Guid? refundedDocumentItemGuid;
		private decimal? refundedQuantity;

		[RangeEnum(typeof(RegistrationNumberType))]
		public RegistrationNumberType ItemTemplateRegistrationNumberType
		{
			get => itemTemplateRegistrationNumberType;
			set
			{
				if (itemTemplateRegistrationNumberType == value) return;
				itemTemplateRegistrationNumberType = value;
				RaisePropertyChanged();
			}
		}

		public Guid? ItemEkasaGuid
		{
			get => itemEkasaGuid;
			set
			{
				if (itemEkasaGuid == value) return;
				itemEkasaGuid = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// This is not a SQLite column: after loading from the table only ItemEkasaGuid is filled.
		/// </summary>
		[Ignore]
		public SaleVoucherItemEkasa ItemEkasa
		{
			get => itemEkasa;
			set
			{
				if (itemEkasa == value) return;
				itemEkasa = value;
				RaisePropertyChanged();
			}
		}

		[Display(ResourceType = typeof(SharedStrings), Name = "WarrantyLength")]
		[WarrantyLengthValidation]
		public int? WarrantyLength
		{
			get => warrantyLength;
			set
			{
				if (warrantyLength == value) return;
				warrantyLength = value;
				RaisePropertyChanged();
			}
		}

		[Display(ResourceType = typeof(SharedStrings), Name = "WarrantyUnit")]
		[RangeEnum(typeof(WarrantyUnitEnum))]
		public WarrantyUnitEnum WarrantyUnit
		{
			get => warrantyUnit;
			set
			{
				if (warrantyUnit == value) return;
				warrantyUnit = value;
				RaisePropertyChanged();
			}
		}

		public Guid? RegistrationNumberGuid
		{
			get => registrationNumberGuid;
			set
			{
				if (registrationNumberGuid == value) return;
				registrationNumberGuid = value;
				RaisePropertyChanged();
			}
		}
		public string RegistrationNumberName
		{
			get => registrationNumberName;
			set
			{
				if (registrationNumberName == value) return;
				registrationNumberName = value;
				RaisePropertyChanged();
			}
		}

		public DateTime? ExpirationDate
		{
			get => expirationDate;
			set
			{
				if (expirationDate == value) return;
				expirationDate = value;
				RaisePropertyChanged();
			}
		}

		[IgnoreDataMember, Ignore]
		public override bool HasReceivedOrder => ReceivedOrderItemGuid.HasValue;

		/// <summary>
		/// Indexed in SQLite so items can be looked up by their received-order item.
		/// </summary>
		[Indexed]
		public Guid? ReceivedOrderItemGuid
		{
			get => receivedOrderItemGuid;
			set
			{
				if (receivedOrderItemGuid == value) return;
				receivedOrderItemGuid = value;
				RaisePropertyChanged();
				// HasReceivedOrder is computed from this guid, so its change is raised here.
				RaisePropertyChanged(() => HasReceivedOrder);
			}
		}

		[IgnoreDataMember, Ignore]
		public override bool HasRefundedDocument => RefundedDocumentItemGuid.HasValue;

		public Guid? RefundedDocumentItemGuid
		{
			get => refundedDocumentItemGuid;
			set
			{
				if (refundedDocumentItemGuid == value) return;
				refundedDocumentItemGuid = value;
				RaisePropertyChanged();
				// HasRefundedDocument is computed from this guid, so its change is raised here.
				RaisePropertyChanged(() => HasRefundedDocument);
			}
		}

		/// <summary>
		/// Excluded from both data contract serialization and the SQLite table, so the value exists
		/// only in memory.
		/// </summary>
		[IgnoreDataMember, Ignore]
		public decimal? RefundedQuantity
		{
			get => refundedQuantity;
			set
			{
				if (refundedQuantity == value) return;
				refundedQuantity = value;
				RaisePropertyChanged();
			}
		}
	}

	/// <summary>
	/// Change-notifying data held in the item's ItemEkasa property.
	/// </summary>
	public class SaleVoucherItemEkasa : DataMemberWithGuid
	{
		private string canceledSaleVoucherNumber;
		private EkasaReturnType returnType;

		public string CanceledSaleVoucherNumber
		{
			get => canceledSaleVoucherNumber;
			set
			{
				if (canceledSaleVoucherNumber == value) return;
				canceledSaleVoucherNumber = value;
				RaisePropertyChanged();
			}
		}
		[RangeEnum(typeof(EkasaReturnType))]
		public EkasaReturnType ReturnType
		{
			get => returnType;
			set
			{
				if (returnType == value) return;
				returnType = value;
				RaisePropertyChanged();
			}
		}
	}
}
