/*
 * Holds printer, payment-terminal and camera-scanner settings as an entity keyed by the inherited
 * Guid. Every property wraps a private backing field. Each setter returns early when the new value
 * equals the stored one; otherwise it stores the value and calls RaisePropertyChanged with the
 * property's name, so assigning the same value again raises nothing. CreateDefault builds a fresh
 * record with a Guid and the non-zero starting values. Data-annotation attributes on several
 * properties declare the lengths and ranges a validator checks, but the setters themselves accept
 * any value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Terminals.Enums;

namespace Pohoda.Core.DataModels
{
    public class CompanyDeviceSettings : DataMemberWithGuid
    {
        #region Backing fields

        private string _selectedPrinterName;

        private string _selectedPrinterMacAddress;

        private int _selectedPrinterType;

        private int _selectedPrinterPort;

        private string _selectedPrinterIp;

        private int _selectedPrinterTcpPort;

        private bool _isAutomaticPrintAllowed;

        private bool _isPrintedWithoutDiacritics;

	    private int _numberOfCharsPrintedOnRow;

	    private int _numberOfAppendedEmptyLines;

        private bool _isPaperCut;

	    private bool _isCashDrawerOpened;

	    private int _timeoutAfterPrint;

        private bool isPaymentTerminalUsed;

        /// <summary>
        /// Nullable, so null is a stored state separate from every enum member. The lifted ==
        /// treats null and null as equal, so reassigning null raises no notification.
        /// </summary>
        private PaymentTerminalTypeEnum? paymentTerminalType;

        private string paymentTerminalId;
        
        private string paymentTerminalIpAddress;

        /// <summary>
        /// Nullable like the terminal type. Unlike the printer TCP ports it gets no value from
        /// CreateDefault, so a default record holds null here.
        /// </summary>
        private int? paymentTerminalPort;

        private bool isPaymentConfirmationRequired;

        private bool isCameraScannerAllowed;
        
        private bool isContinuousScanningActive;

        private bool isScanningSoundAllowed;

        private bool isTorchAutomatic;

	    /// <summary>
	    /// The only backing field with an initializer, so every instance starts with this flag
	    /// true, whether built by CreateDefault or any other way. CreateDefault does not override
	    /// it.
	    /// </summary>
	    private bool shouldAutomaticallyChooseCameraScannerResolution = true;

	    private int continuousScanningInterval;

	    private int cameraScannerResolutionWidth;

	    private int cameraScannerResolutionHeight;

		private string _selectedEkasaPrinterName;

		private string _selectedEkasaPrinterMacAddress;

		private string _selectedEkasaPrinterIp;

		private int _selectedEkasaPrinterTcpPort;

		private bool _isAutomaticEkasaPrintAllowed;

        #endregion


		/// <summary>
		/// Each initializer assignment goes through the property setter. Everything not listed
		/// keeps its CLR default of false, 0 or null, except the camera-resolution flag, which
		/// starts true from its field. The zero TCP ports only restate the int default. The chosen
		/// values already satisfy the Range attributes: TimeoutAfterPrint 1000 lies in 0–99999 and
		/// ContinuousScanningInterval 2000 lies in 300–30000, whereas a bare constructor leaves the
		/// interval at 0, below the 300 minimum.
		/// </summary>
		public static CompanyDeviceSettings CreateDefault(Company company)
        {
            return new CompanyDeviceSettings()
            {
                Guid = Guid.NewGuid(),
                NumberOfCharsPrintedOnRow = 32,
                NumberOfAppendedEmptyLines = 2,
                SelectedPrinterTcpPort = 0,
                SelectedEkasaPrinterTcpPort = 0,
                TimeoutAfterPrint = 1000,
                IsCameraScannerAllowed = true,
                IsContinuousScanningActive = true,
                IsScanningSoundAllowed = true,
                ContinuousScanningInterval = 2000
            };
        }

        /// <summary>
        /// The string literal passed to RaisePropertyChanged must match the property name exactly.
        /// Unlike the nameof(...) calls further down, it won't follow a rename. The same holds for
        /// every setter here that passes a literal, up to IsPaperCut.
        /// </summary>
        public string SelectedPrinterName
		{
			get => this._selectedPrinterName;
			set
			{
				// String == is an ordinal, case-sensitive value comparison, so replacing "printer"
				// with "Printer" counts as a change and notifies, while assigning an equal string
				// does nothing.
				if (this._selectedPrinterName == value)
					return;
				this._selectedPrinterName = value;
				this.RaisePropertyChanged("SelectedPrinterName");
			}
		}

		public string SelectedPrinterMacAddress
		{
			get => this._selectedPrinterMacAddress;
			set
			{
				if (this._selectedPrinterMacAddress == value)
					return;
				this._selectedPrinterMacAddress = value;
				this.RaisePropertyChanged("SelectedPrinterMacAddress");
			}
		}

		/// <summary>
		/// A plain int with no range attribute, so any integer is stored as given.
		/// </summary>
		public int SelectedPrinterType
		{
			get => this._selectedPrinterType;
			set
			{
				if (this._selectedPrinterType == value)
					return;
				this._selectedPrinterType = value;
				this.RaisePropertyChanged("SelectedPrinterType");
			}
		}

		public int SelectedPrinterPort
		{
			get => this._selectedPrinterPort;
			set
			{
				if (this._selectedPrinterPort == value)
					return;
				this._selectedPrinterPort = value;
				this.RaisePropertyChanged("SelectedPrinterPort");
			}
		}

		/// <summary>
		/// Limits the text to 15 characters, the length of the longest dotted IPv4 address,
		/// 255.255.255.255. This checks length only, not format, and StringLength lets null pass.
		/// </summary>
		[StringLength(15, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SelectedPrinterIp
		{
			get => this._selectedPrinterIp;
			set
			{
				if (this._selectedPrinterIp == value)
					return;
				this._selectedPrinterIp = value;
				this.RaisePropertyChanged(nameof(SelectedPrinterIp));
			}
		}

		/// <summary>
		/// Accepts 0 through 65535, the full TCP port range; 0 is also what CreateDefault stores.
		/// </summary>
		[Range(typeof(int), "0", "65535", ErrorMessageResourceName = nameof(SharedStrings.PrinterTcpPortOutOfRange), ErrorMessageResourceType = typeof(SharedStrings))]
		public int SelectedPrinterTcpPort
		{
			get => this._selectedPrinterTcpPort;
			set
			{
				if (this._selectedPrinterTcpPort == value)
					return;
				this._selectedPrinterTcpPort = value;
				this.RaisePropertyChanged("SelectedPrinterTcpPort");
			}
		}

        public bool IsAutomaticPrintAllowed
        {
            get
            {
                return this._isAutomaticPrintAllowed;
            }
            set
            {
                if(this._isAutomaticPrintAllowed == value)
                {
                    return;
                }
                this._isAutomaticPrintAllowed = value;
                this.RaisePropertyChanged("IsAutomaticPrintAllowed");
            }
        }

        public bool IsPrintedWithoutDiacritics
        {
            get
            {
                return this._isPrintedWithoutDiacritics;
            }
            set
            {
                if(this._isPrintedWithoutDiacritics == value)
                {
                    return;
                }
                this._isPrintedWithoutDiacritics = value;
                this.RaisePropertyChanged("IsPrintedWithoutDiacritics");
            }
        }

        /// <summary>
        /// CreateDefault sets 32. No attribute bounds this value, so 0 or a negative number is
        /// stored as given.
        /// </summary>
        public int NumberOfCharsPrintedOnRow
        {
	        get => this._numberOfCharsPrintedOnRow;
	        set
            {
                if(this._numberOfCharsPrintedOnRow == value)
                {
                    return;
                }
                this._numberOfCharsPrintedOnRow = value;
                this.RaisePropertyChanged(nameof(NumberOfCharsPrintedOnRow));
            }
        }

        /// <summary>
        /// CreateDefault sets 2; this value is equally unbounded.
        /// </summary>
        public int NumberOfAppendedEmptyLines
        {
	        get => this._numberOfAppendedEmptyLines;
	        set
            {
                if(this._numberOfAppendedEmptyLines == value)
                {
                    return;
                }
                this._numberOfAppendedEmptyLines = value;
                this.RaisePropertyChanged(nameof(NumberOfAppendedEmptyLines));
            }
        }

        public bool IsPaperCut
        {
            get
            {
                return this._isPaperCut;
            }
            set
            {
                if(this._isPaperCut == value)
                {
                    return;
                }
                this._isPaperCut = value;
                this.RaisePropertyChanged("IsPaperCut");
            }
        }

        public bool IsCashDrawerOpened
        {
	        get => this._isCashDrawerOpened;
	        set
            {
                if(this._isCashDrawerOpened == value)
                {
                    return;
                }
                this._isCashDrawerOpened = value;
                this.RaisePropertyChanged(nameof(IsCashDrawerOpened));
            }
        }
        /// <summary>
        /// Display supplies the label from SharedStrings, and Range limits the value to 0–99999. As
        /// a non-nullable int the property always holds a value, so Required has no null to reject.
        /// </summary>
        [Display(Name = nameof(SharedStrings.SettingsPrintTimeoutAfterPrint), ResourceType = typeof(SharedStrings))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(int), "0", "99999", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public int TimeoutAfterPrint
        {
            get
            {
                return _timeoutAfterPrint;
            }
            set
            {
                if (_timeoutAfterPrint == value)
                {
                    return;
                }
                _timeoutAfterPrint = value;
                RaisePropertyChanged(nameof(TimeoutAfterPrint));
            }
        }

        /// <summary>
        /// Stored independently of the terminal fields below; switching it off leaves the type, id,
        /// address and port as they were.
        /// </summary>
        public bool IsPaymentTerminalUsed
        {
            get
            {
                return isPaymentTerminalUsed;
            }
            set
            {
                if (isPaymentTerminalUsed == value)
                {
                    return;
                }
                isPaymentTerminalUsed = value;
                RaisePropertyChanged(nameof(IsPaymentTerminalUsed));
            }
        }

        /// <summary>
        /// Checked by CompanyDeviceSettingsPaymentTerminalTypeRangeValidation, which receives the
        /// enum type and a true flag and reports EnumOutOfRange. How null and the flag are handled
        /// is decided inside that attribute.
        /// </summary>
        [Display(Name = nameof(SharedStrings.PaymentTerminalType), ResourceType = typeof(SharedStrings))]
        [CompanyDeviceSettingsPaymentTerminalTypeRangeValidation(typeof(PaymentTerminalTypeEnum), true,
            ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.EnumOutOfRange))]
        public PaymentTerminalTypeEnum? PaymentTerminalType
        {
            get
            {
                return paymentTerminalType;
            }
            set
            {
                if (paymentTerminalType == value)
                {
                    return;
                }
                paymentTerminalType = value;
                RaisePropertyChanged(nameof(PaymentTerminalType));
            }
        }

        /// <summary>
        /// At most 8 characters; shorter or null ids pass this length check.
        /// </summary>
        [Display(Name = nameof(SharedStrings.PaymentTerminalId), ResourceType = typeof(SharedStrings))]
        [StringLength(8, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string PaymentTerminalId
        {
            get
            {
                return paymentTerminalId;
            }
            set
            {
                if (paymentTerminalId == value)
                {
                    return;
                }
                paymentTerminalId = value;
                RaisePropertyChanged(nameof(PaymentTerminalId));
            }
        }

        /// <summary>
        /// The address has no built-in length or format attribute. Its rules come only from the
        /// custom validation attribute.
        /// </summary>
        [Display(Name = nameof(SharedStrings.IpAddressOfPaymentTerminal), ResourceType = typeof(SharedStrings))]
        [CompanyDeviceSettingsPaymentTerminalIpAddressValidation]
        public string PaymentTerminalIpAddress
        {
            get
            {
                return paymentTerminalIpAddress;
            }
            set
            {
                if (paymentTerminalIpAddress == value)
                {
                    return;
                }
                paymentTerminalIpAddress = value;
                RaisePropertyChanged(nameof(PaymentTerminalIpAddress));
            }
        }

        /// <summary>
        /// Nullable and validated only by its custom attribute; the setter stores null or any int
        /// unchanged.
        /// </summary>
        [Display(Name = nameof(SharedStrings.PortOfPaymentTerminal), ResourceType = typeof(SharedStrings))]
        [CompanyDeviceSettingsPaymentTerminalPortValidation]
        public int? PaymentTerminalPort
        {
            get
            {
                return paymentTerminalPort;
            }
            set
            {
                if (paymentTerminalPort == value)
                {
                    return;
                }
                paymentTerminalPort = value;
                RaisePropertyChanged(nameof(PaymentTerminalPort));
            }
        }

        public bool IsPaymentConfirmationRequired
        {
            get
            {
                return isPaymentConfirmationRequired;
            }
            set
            {
                if (isPaymentConfirmationRequired == value)
                {
                    return;
                }
                isPaymentConfirmationRequired = value;
                RaisePropertyChanged(nameof(IsPaymentConfirmationRequired));
            }
        }
        
        /// <summary>
        /// CreateDefault turns this on, together with continuous scanning and the scanning sound.
        /// IsTorchAutomatic stays false.
        /// </summary>
        public bool IsCameraScannerAllowed
        {
            get
            {
                return isCameraScannerAllowed;
            }
            set
            {
                if (isCameraScannerAllowed == value)
                {
                    return;
                }
                isCameraScannerAllowed = value;
                RaisePropertyChanged(nameof(IsCameraScannerAllowed));
            }
        }

        public bool IsContinuousScanningActive
        {
            get
            {
                return isContinuousScanningActive;
            }
            set
            {
                if (isContinuousScanningActive == value)
                {
                    return;
                }
                isContinuousScanningActive = value;
                RaisePropertyChanged(nameof(IsContinuousScanningActive));
            }
        }

        public bool IsScanningSoundAllowed
        {
            get
            {
                return isScanningSoundAllowed;
            }
            set
            {
                if (isScanningSoundAllowed == value)
                {
                    return;
                }
                isScanningSoundAllowed = value;
                RaisePropertyChanged(nameof(IsScanningSoundAllowed));
            }
        }

        public bool IsTorchAutomatic
        {
            get
            {
                return isTorchAutomatic;
            }
            set
            {
                if (isTorchAutomatic == value)
                {
                    return;
                }
                isTorchAutomatic = value;
                RaisePropertyChanged(nameof(IsTorchAutomatic));
            }
        }

        /// <summary>
        /// Requires 300 to 30000 inclusive. CreateDefault's 2000 passes, but a record built without
        /// CreateDefault starts at 0 and fails this range until the value is set.
        /// </summary>
        [Range(typeof(int), "300", "30000", ErrorMessageResourceName = nameof(SharedStrings.CameraContinuousScanningIntervalOutOfRange), ErrorMessageResourceType = typeof(SharedStrings))]
        public int ContinuousScanningInterval
        {
            get
            {
                return continuousScanningInterval;
            }
            set
            {
                if (continuousScanningInterval == value)
                {
                    return;
                }
                continuousScanningInterval = value;
                RaisePropertyChanged(nameof(ContinuousScanningInterval));
            }
        }

        /// <summary>
        /// Starts true from the field initializer. The width and height below start at 0, carry no
        /// attributes, and no code here ties them to this flag.
        /// </summary>
        public bool ShouldAutomaticallyChooseCameraScannerResolution
        {
            get
            {
                return shouldAutomaticallyChooseCameraScannerResolution;
            }
            set
            {
                if (shouldAutomaticallyChooseCameraScannerResolution == value)
                {
                    return;
                }
                shouldAutomaticallyChooseCameraScannerResolution = value;
                RaisePropertyChanged(nameof(ShouldAutomaticallyChooseCameraScannerResolution));
            }
        }

        public int CameraScannerResolutionWidth
        {
            get
            {
                return cameraScannerResolutionWidth;
            }
            set
            {
                if (cameraScannerResolutionWidth == value)
                {
                    return;
                }
                cameraScannerResolutionWidth = value;
                RaisePropertyChanged(nameof(CameraScannerResolutionWidth));
            }
        }

        public int CameraScannerResolutionHeight
        {
            get
            {
                return cameraScannerResolutionHeight;
            }
            set
            {
                if (cameraScannerResolutionHeight == value)
                {
                    return;
                }
                cameraScannerResolutionHeight = value;
                RaisePropertyChanged(nameof(CameraScannerResolutionHeight));
            }
        }
		
		/// <summary>
		/// The Ekasa printer fields parallel the name, MAC address, IP and TCP port of the first
		/// printer but have their own backing fields, so changing one printer's values never
		/// touches the other's.
		/// </summary>
		public string SelectedEkasaPrinterName
		{
	        get => this._selectedEkasaPrinterName;
	        set
            {
                if(this._selectedEkasaPrinterName == value)
                {
                    return;
                }
                this._selectedEkasaPrinterName = value;
                this.RaisePropertyChanged(nameof(SelectedEkasaPrinterName));
            }
        }

		public string SelectedEkasaPrinterMacAddress
		{
	        get => this._selectedEkasaPrinterMacAddress;
	        set
            {
                if(this._selectedEkasaPrinterMacAddress == value)
                {
                    return;
                }
                this._selectedEkasaPrinterMacAddress = value;
                this.RaisePropertyChanged(nameof(SelectedEkasaPrinterMacAddress));
            }
        }

		/// <summary>
		/// Unlike SelectedPrinterIp, this address carries no 15-character StringLength attribute.
		/// </summary>
		public string SelectedEkasaPrinterIp
		{
			get { return this._selectedEkasaPrinterIp; }
			set
			{
				if(this._selectedEkasaPrinterIp == value)
				{
					return;
				}
				this._selectedEkasaPrinterIp = value;
				this.RaisePropertyChanged(nameof(SelectedEkasaPrinterIp));
			}
		}

		/// <summary>
		/// No Range attribute. CreateDefault stores 0, which equals the int default.
		/// </summary>
		public int SelectedEkasaPrinterTcpPort
		{
	        get => this._selectedEkasaPrinterTcpPort;
	        set
            {
                if(this._selectedEkasaPrinterTcpPort == value)
                {
                    return;
                }
                this._selectedEkasaPrinterTcpPort = value;
                this.RaisePropertyChanged(nameof(SelectedEkasaPrinterTcpPort));
            }
        }

        /// <summary>
        /// Separate from IsAutomaticPrintAllowed; CreateDefault leaves both false.
        /// </summary>
        public bool IsAutomaticEkasaPrintAllowed
        {
	        get => this._isAutomaticEkasaPrintAllowed;
	        set
            {
                if(this._isAutomaticEkasaPrintAllowed == value)
                {
                    return;
                }
                this._isAutomaticEkasaPrintAllowed = value;
                this.RaisePropertyChanged(nameof(IsAutomaticEkasaPrintAllowed));
            }
        }
    }
}
