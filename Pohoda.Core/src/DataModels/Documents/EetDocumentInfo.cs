/*
 * Holds a flattened, change-notifying copy of an IEetDocument's fields plus values derived from
 * them. CreateFromDocument sets the Guid and then fills everything else through
 * UpdateFromDocument, which can be called again to refresh an existing instance.
 * UpdateFromDocument copies the fields, picks DocumentType from the document's runtime type and
 * derives the EET status and sale-date groups. Most setters return early on an unchanged value and
 * raise RaisePropertyChanged only on a real change. CompareTo turns the dates and derived groups
 * into a sort order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using SQLite;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Eet;
using Pohoda.Core.DataTypes;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Documents
{
    public class EetDocumentInfo : DataMemberWithGuid, ISyncStatusSupport, IComparable<EetDocumentInfo>
    {
        /// <summary>
        /// Guid is set here because UpdateFromDocument never copies it; every other field comes
        /// from that call.
        /// </summary>
        public static EetDocumentInfo CreateFromDocument(IEetDocument document)
        {
            var info = new EetDocumentInfo() { Guid = document.Guid };
            info.UpdateFromDocument(document);

            return info;
        }

        public DocumentTypeForFilterEnum DocumentType { get; set; }

        private string _companyName;
        public string CompanyName
        {
            get => _companyName;
            set
            {
                // The equality guard stops repeated assignments from raising notifications;
                // CompanyNameOrName is raised too because it is computed from this value.
                if (_companyName == value)
                    return;
                
                _companyName = value;
                RaisePropertyChanged(nameof(CompanyName));
                RaisePropertyChanged(nameof(CompanyNameOrName));
            }
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                    return;

                // Name feeds the CompanyNameOrName fallback, so that change is announced as well.
                _name = value;
                RaisePropertyChanged(nameof(Name));
                RaisePropertyChanged(nameof(CompanyNameOrName));
            }
        }

        /// <summary>
        /// Ignore keeps this derived value out of the SQLite table mapping; it returns CompanyName
        /// unless that is null, empty or whitespace, and otherwise falls back to Name, which may
        /// itself be null.
        /// </summary>
        [Ignore]
        public string CompanyNameOrName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(CompanyName))
                {
                    return CompanyName;
                }
                return Name;
            }
        }

        public string CompanyNameOrNameNormalized { get; set; }

        public ItemSyncStatus SyncStatus { get; set; }
        
        private DocumentEetStatusGroupEnum _eetStatusGroup;
        public DocumentEetStatusGroupEnum EetStatusGroup
        {
            get { return _eetStatusGroup; }
            set
            {
                if (_eetStatusGroup == value)
                    return;
                
                _eetStatusGroup = value;
                RaisePropertyChanged(nameof(EetStatusGroup));
            }
        }

        private EetSaleDateGroupEnum _eetSaleDateGroup;
        public EetSaleDateGroupEnum EetSaleDateGroup
        {
            get { return _eetSaleDateGroup; }
            set
            {
                if (_eetSaleDateGroup == value)
                    return;
                
                _eetSaleDateGroup = value;
                RaisePropertyChanged(nameof(EetSaleDateGroup));
            }
        }

        private DateTimeOffset? _eetSaleDate;
        public DateTimeOffset? EetSaleDate
        {
            get { return _eetSaleDate; }
            set
            {
                // The value is adjusted before the equality check, so an input that matches the
                // stored date only after adjustment raises no notification.
                value = value.AdjustZoneForDateWithTime();
                if (_eetSaleDate == value)
                    return;
                
                _eetSaleDate = value;
                RaisePropertyChanged(nameof(EetSaleDate));
            }
        }

        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date == value)
                    return;
                
                _date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        private DateTimeOffset _modifiedDate;

        public DateTimeOffset ModifiedDate
        {
            get => _modifiedDate;
            set 
            {
                if (_modifiedDate == value)
                    return;

                _modifiedDate = value.AdjustZoneForDateWithTime();
                RaisePropertyChanged(nameof(ModifiedDate));
            }
        }

        private DocumentEetStatusEnum _eetStatus;
        public DocumentEetStatusEnum EetStatus
        {
            get { return _eetStatus; }
            set
            {
                if (_eetStatus == value)
                    return;

                _eetStatus = value;
                RaisePropertyChanged(nameof(EetStatus));
            }
        }

        private bool _isSyncing;
        public bool IsSyncing
        {
            get { return _isSyncing; }
            set
            {
                if (_isSyncing == value)
                    return;

                _isSyncing = value;
                RaisePropertyChanged(nameof(IsSyncing));
            }
        }
        
        private string _documentNumber;
        public string DocumentNumber
        {
            get => _documentNumber;
            set
            {
                if (_documentNumber == value)
                    return;

                _documentNumber = value;
                RaisePropertyChanged(nameof(DocumentNumber));
            }
        }
        
        private decimal _totalPriceWithVAT;
        public decimal TotalPriceWithVAT
        {
            get => _totalPriceWithVAT;
            set
            {
                if (_totalPriceWithVAT == value)
                    return;

                _totalPriceWithVAT = value;
                RaisePropertyChanged(nameof(TotalPriceWithVAT));
            }
        }
        
        /// <summary>
        /// Always the constant paid colour, whatever the document's state.
        /// </summary>
        public Color GridPriceColor => Constants.Colors.DocumentPrice.ByPaymentStatus.Paid;

        private bool canSendToEetByPaymentTerminalStatus = false;

        public bool CanSendToEetByPaymentTerminalStatus
        {
            get => canSendToEetByPaymentTerminalStatus;
            set
            {
                if (canSendToEetByPaymentTerminalStatus == value)
                {
                    return;
                }

                canSendToEetByPaymentTerminalStatus = value;
                RaisePropertyChanged(nameof(CanSendToEetByPaymentTerminalStatus));
            }
        }

        public EetDocumentInfo()
        {
        }

        /// <summary>
        /// Copies fields from the document and derives DocumentType, EetStatusGroup and
        /// EetSaleDateGroup; Guid and CompanyNameOrNameNormalized are left as they are. Setters
        /// with guards notify only where the value differs.
        /// </summary>
        public void UpdateFromDocument(IEetDocument document)
        {
            EetStatus = document.EetStatus;
            IsSyncing = document.IsSyncing;
            CompanyName = document.CompanyName;
            Name = document.Name;
            Date = document.Date;
            ModifiedDate = document.ModifiedDate;
            EetSaleDate = document.EetSaleDate;
            DocumentNumber = document.DocumentNumber;
            SyncStatus = document.SyncStatus;

            // Only these two types set DocumentType; any other IEetDocument keeps the previous
            // value, which is the enum default on a fresh instance.
            if (document is SaleVoucher)
            {
                DocumentType = DocumentTypeForFilterEnum.SaleVoucher;
            }
            else if (document is ReceiptCashTransaction)
            {
                DocumentType = DocumentTypeForFilterEnum.ReceiptCashTransaction;
            }
            TotalPriceWithVAT = document.TotalPriceWithVAT;
            // Error, InvalidData, Waiting and SimplifiedMode all count as ready for sending,
            // Success and SuccessWithWarning count as sent, and every other status counts as
            // do-not-send.
            if (document.EetStatus.In(DocumentEetStatusEnum.Error, DocumentEetStatusEnum.InvalidData, DocumentEetStatusEnum.Waiting, DocumentEetStatusEnum.SimplifiedMode))
            {
                EetStatusGroup = DocumentEetStatusGroupEnum.ReadyForSending;
            }
            else if (document.EetStatus.In(DocumentEetStatusEnum.Success, DocumentEetStatusEnum.SuccessWithWarning))
            {
                EetStatusGroup = DocumentEetStatusGroupEnum.Sent;
            }
            else
            {
                EetStatusGroup = DocumentEetStatusGroupEnum.DoNotSend;
            }

            // A document with a null EetSaleDate gets SaleDateIsNull, which CompareTo uses to keep
            // such documents apart from dated ones.
            EetSaleDateGroup = document.EetSaleDate != null ? EetSaleDateGroupEnum.SaleDateIsNotNull : EetSaleDateGroupEnum.SaleDateIsNull;
        }

        /// <summary>
        /// Sort key chain: Date descending, then EetStatusGroup and EetSaleDateGroup ascending by
        /// enum value, then EetSaleDate descending, then ModifiedDate descending. A null other
        /// returns -1, which places this instance before it.
        /// </summary>
        public int CompareTo(EetDocumentInfo other)
        {
            if (other == null)
                return -1;

            // Negating the ascending result puts later dates first: a later Date gives a positive
            // ascCompare, which is returned as negative.
            var ascCompare = Date.CompareTo(other.Date);
            if (ascCompare != 0) return -ascCompare;

            ascCompare = EetStatusGroup.CompareTo(other.EetStatusGroup);
            if (ascCompare != 0) return ascCompare;

            ascCompare = EetSaleDateGroup.CompareTo(other.EetSaleDateGroup);
            if (ascCompare != 0) return ascCompare;
            
            // Nullable.Compare ranks null below any value, so after negation a null sale date
            // sorts after non-null ones; two nulls compare equal and fall through to ModifiedDate.
            ascCompare = Nullable.Compare(EetSaleDate, other.EetSaleDate);
            if (ascCompare != 0) return -ascCompare;

            ascCompare = ModifiedDate.CompareTo(other.ModifiedDate);
            return -ascCompare;
        }
    }
}
