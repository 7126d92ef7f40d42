/*
 * Backs the EET section of a settings screen by reading and writing its switches and certificate
 * alias directly on DeviceSettings, then raising change notifications for the display properties
 * that depend on them. Choosing a certificate stores the picked alias, and LoadCertificateInfo
 * then initializes an EetClient with that alias to read the certificate details. Those details
 * drive the expiry date colour and may bring this tab to the front. Turning EET off first asks the
 * document info service whether any documents with a send attempt exist. OnDataLoadedAsync
 * performs the initial certificate load, and parent IsEditable changes are relayed through
 * OnParentViewModelPropertyChanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Drawing;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Logging;
using Pohoda.Core.Util;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Eet;
using Pohoda.Core.Services;
using Velsara.Eet.Models;
using Velsara.Eet.Clients;
using Pohoda.Core.Eet.Testing;
using Pohoda.Core.Services.EetCertificateChecker;
using ServiceStack;

namespace Pohoda.Core.ViewModels.Settings
{
	public class EetSettingsChildViewModel : SettingsChildViewModelBase
	{
		/// <summary>
		/// 1
		/// </summary>
		public const int TabIndex = 1;

		/// <summary>
		/// Backing field for CertificateInfo; it stays null until a certificate has been loaded
		/// successfully.
		/// </summary>
		private CertificateInfo certificateInfo;
		/// <summary>
		/// Filled lazily by CertificateProvider on first use.
		/// </summary>
		private IEetCertificateChecker certificateProvider;

		#region Public commands

		/// <summary>
		/// A new command instance is created on each read of this property.
		/// </summary>
		public MvxAsyncCommand EetSignatureTestCommand => new MvxAsyncCommand(TestEetSignature);

		#endregion Public commands

		#region Public methods

		/// <summary>
		/// Makes bindings re-read every value from DeviceSettings, for example after those settings
		/// are replaced.
		/// </summary>
		public void Refresh() => RaiseAllPropertiesChanged();

		#endregion Public methods

		#region EET settings visibility

		/// <summary>
		/// Gets value indicating whether EET settings ar visible
		/// </summary>
		public bool IsEetSettingsVisible => true;
		// Poznámka vedle zakázání - nemáte (vybranou) platnou licenci
		/// <summary>
		/// Information about disabled settings - displayed for full version app license
		/// </summary>
		public bool IsInvalidLicenceInfoTextVisible => IsEetSettingsVisible ? false : AppInfo.Instance.ApplicationVersionType != Core.Constants.ApplicationVersionTypeEnum.Beta;

		/// <summary>
		/// Information about disabled settings - displayed for beta version
		/// </summary>
		public bool IsInvalidLicenceInfoTextVisibleBeta => IsEetSettingsVisible ? false : AppInfo.Instance.ApplicationVersionType == Core.Constants.ApplicationVersionTypeEnum.Beta;

		#endregion EET settings visibility

		#region EET settings

		/// <summary>
		/// Gets or sets value indicating whether EET is enabled
		/// </summary>
		public bool IsEetEnabled
		{
			// A missing DeviceSettings reads as disabled.
			get => DeviceSettings?.IsEetEnabled ?? false;
			set
			{
				// Disabling does not write the setting here; ConfirmEetDisabling may first ask the
				// user, then raises the notifications itself so the bound switch re-reads the real
				// value. This setter returns before that asynchronous work finishes.
				if (value == false)
				{
					ConfirmEetDisabling();
					return;
				}

				DeviceSettings.IsEetEnabled = value;
				RaisePropertyChanged(nameof(IsEetEnabled));
				RaisePropertyChanged(nameof(IsEetEnabledSwitchText));
				RaisePropertyChanged(nameof(IsPickEetRegistrationStartDateBtnVisible));
			}
		}

		public string IsEetEnabledSwitchText => IsEetEnabled ? SharedStrings.EetRegisterSalesEnabled : SharedStrings.EetRegisterSalesDisabled;

		/// <summary>
		/// Gets value indicating whether button for setting registration start date is visible
		/// </summary>
		public bool IsPickEetRegistrationStartDateBtnVisible => Parent.IsEditable && IsEetEnabled;

		/// <summary>
		/// Gets the command for choosing EET service certificate
		/// </summary>
		public ICommand ChooseCertificateCommand => new MvxCommand(async () =>
		{
			try
			{
				EetConfiguration config = MPohodaEetClient.ActiveCompanyEetConfiguration;
				// Pre-fills the alias with the company DIC before the config is handed to the
				// chooser.
				if (config.CertificateAlias == null)
				{
					config.CertificateAlias = Company.DIC;
				}

				IEetCertificateChooser chooser = Mvx.IoCProvider.Resolve<IEetCertificateChooser>();
				// The alias is stored through the setter into DeviceSettings, the parent is
				// flagged as changed, and the certificate details are then reloaded for the new
				// alias.
				CertificateAlias = await chooser.ChooseCertificate(config);
				Parent.WasChanged = true;
				await LoadCertificateInfo();
			}
			catch (Exception)
			{
				// Any exception here, including one raised while loading the certificate, shows
				// the unsupported-selection alert.
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.ErrorDeviceDoesNotSupportCertificateSelection, SharedStrings.Error);
			}
		});

		/// <summary>
		/// Gets value indicating whether certificae is selected
		/// </summary>
		public bool IsCertificateSelected => CertificateAlias != null;

		/// <summary>
		/// Gets or sets certificate alias
		/// </summary>
		public string CertificateAlias
		{
			get => DeviceSettings?.EetCertificateAlias;
			set
			{
				DeviceSettings.EetCertificateAlias = value;
				RaisePropertyChanged(nameof(CertificateAlias));
				RaisePropertyChanged(nameof(IsCertificateSelected));
			}
		}

		public CertificateInfo CertificateInfo
		{
			get => certificateInfo;
			set
			{
				// Assigning the same value again raises no notifications.
				if (certificateInfo == value) return;

				certificateInfo = value;
				RaisePropertyChanged(nameof(CertificateInfo));
				// CertificateValidTo and ValidToDateColor are derived from CertificateInfo, so
				// they are notified together with it.
				RaisePropertyChanged(nameof(CertificateValidTo));
				RaisePropertyChanged(nameof(ValidToDateColor));
			}
		}

		public DateTime? CertificateValidTo => CertificateInfo?.ValidTo;

		public Color ValidToDateColor
		{
			get
			{
				if (CertificateInfo == null) return Color.Black;

				// Only the date parts of the validity bounds are compared. Soon-expiring and
				// expired certificates get their configured colours, and every other state stays
				// black.
				var state = CertificateProvider.CheckEetCertificateExpiration(CertificateInfo.ValidFrom.Date, CertificateInfo.ValidTo.Date);
				switch (state)
				{
					case EetCertificateValidityEnum.WillSoonExpire: return Core.Constants.Colors.EetValidTo.CertificateWillSoonExpire;
					case EetCertificateValidityEnum.Expired: return Core.Constants.Colors.EetValidTo.CertificateIsExpired;
					default: return Color.Black;
				}
			}
		}

		/// <summary>
		/// Resolved from the IoC container once and cached in the backing field.
		/// </summary>
		private IEetCertificateChecker CertificateProvider => certificateProvider ?? (certificateProvider = Mvx.IoCProvider.Resolve<IEetCertificateChecker>());

		/// <summary>
		/// Gets or sets value indicating whether this device is in implified sale mode
		/// </summary>
		public bool IsImplifiedSaleMode
		{
			// The sale mode is stored as an int where 1 means simplified; the setter writes 1 or
			// 0, and any other stored value reads as not simplified.
			get => DeviceSettings?.EetSaleMode == 1;
			set
			{
				DeviceSettings.EetSaleMode = value ? 1 : 0;
				RaisePropertyChanged(nameof(IsImplifiedSaleMode));
				RaisePropertyChanged(nameof(IsImplifiedSaleModeSwitchText));
			}
		}

		public string IsImplifiedSaleModeSwitchText => IsImplifiedSaleMode ? SharedStrings.EetSimplifiedSaleModeActivated : SharedStrings.EetSimplifiedSaleModeDeactivated;

		/// <summary>
		/// Gets or sets a value indicating whether device is in verification sending mode
		/// </summary>
		public bool IsVerificationSendingMode
		{
			get => DeviceSettings?.EetIsVerificationSendingMode ?? false;
			set
			{
				DeviceSettings.EetIsVerificationSendingMode = value;
				RaisePropertyChanged(nameof(IsVerificationSendingMode));
				RaisePropertyChanged(nameof(IsVerificationSendingModeSwitchText));
			}
		}

		public string IsVerificationSendingModeSwitchText => IsVerificationSendingMode ? SharedStrings.EetVerificationSendingModeActivated : SharedStrings.EetVerificationSendingModeDectivated;

		public string FinancialAdministrationServer => MPohodaEetClient.ActiveCompanyEetConfiguration.EnvironmentName;

		#endregion EET settings

		/// <summary>
		/// Disables EET straight away when the service reports no documents with a send attempt;
		/// otherwise it asks a yes/no question. The three notifications are raised either way, so
		/// the switch returns to on if the user declines.
		/// </summary>
		private async void ConfirmEetDisabling()
		{
			var eetDocumentInfoService = Mvx.IoCProvider.Resolve<EetDocumentInfoService>();
			var hasUnregisteredEetDocuments = await eetDocumentInfoService.ExistsEetDocumentWithAttemptToSendToEetAsync();

			var disablingEet = !hasUnregisteredEetDocuments;
			if (!disablingEet)
			{
				disablingEet = await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.SaleRegistration, SharedStrings.SaleRegistrationDisablingQuestion);
			}
			if (disablingEet)
			{
				DeviceSettings.IsEetEnabled = false;
			}
			await RaisePropertyChanged(nameof(IsEetEnabled));
			await RaisePropertyChanged(nameof(IsEetEnabledSwitchText));
			await RaisePropertyChanged(nameof(IsPickEetRegistrationStartDateBtnVisible));
		}

		public override void OnParentViewModelPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
		{
			base.OnParentViewModelPropertyChanged(args);

			// Only IsEditable concerns this child, because it gates the registration start date
			// button.
			if (args.PropertyName == nameof(SettingsViewModel.IsEditable))
			{
				RaisePropertyChanged(nameof(IsPickEetRegistrationStartDateBtnVisible));
			}
		}

		/// <summary>
		/// When EET is disabled, the certificate is not loaded and CertificateInfo keeps its
		/// current value.
		/// </summary>
		public async Task OnDataLoadedAsync()
		{
			if (DeviceSettings.IsEetEnabled == false)
			{
				return;
			}

			await LoadCertificateInfo();
		}

		private async Task LoadCertificateInfo()
		{
			// With no alias there is no certificate to show, so the details are cleared.
			if (CertificateAlias.IsNullOrEmpty())
			{
				CertificateInfo = null;
				return;
			}

			try
			{
				EetClient client = Mvx.IoCProvider.Resolve<EetClient>();
				// The client uses the device's alias together with the environment of the active
				// company's EET configuration.
				await client.Init(new EetConfiguration(DeviceSettings.EetCertificateAlias, MPohodaEetClient.ActiveCompanyEetConfiguration.Environment));
				CertificateInfo = client.CertificateInfo;

				// The expiry check that informs the user runs only while a company is being opened
				// or when the init parameters request it.
				if (Parent.InitParameters.IsCompanyBeingOpened || Parent.InitParameters.ShouldCheckEetCertificate)
				{
					await CertificateProvider.CheckEetCertificateExpirationAndInformUser(false, CertificateInfo);
				}

				if (CertificateInfo != null)
				{
					// Any state other than Valid activates tab index 1, so the user sees the
					// warning date colour.
					if (CertificateProvider.CheckEetCertificateExpiration(CertificateInfo.ValidFrom.Date, CertificateInfo.ValidTo.Date) != EetCertificateValidityEnum.Valid)
					{
						Parent.ActivateTab(TabIndex);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are only logged, so CertificateInfo keeps its previous value if the
				// client initialization throws.
				LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.LoadCertificateInfo"));
			}
		}

		private async Task TestEetSignature()
		{
			try
			{
				EetSignatureTestService testService = new EetSignatureTestService();
				// The progress indicator is disposed when the using block exits, including when
				// the test throws.
				using (Parent.DoWithProgressIndicator(SharedStrings.EetSignatureTestProgressText)) 
				{
					// Runs the signature test on the thread pool so that the await does not block
					// the UI thread.
					await Task.Run(() => testService.TestSignatures());
				}
			}
			catch (Exception exception)
			{
				// The exception message is logged as additional data before the error alert is
				// shown.
				LogProvider.ErrorLog.LogError(LoggedError.Create("EET Signature test result", $"{nameof(EetSettingsChildViewModel)}.{nameof(TestEetSignature)}")
					.WithAdditionalData($"Failed with exception: {exception.Message}"));
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.EetSignatureTestError);
			}
		}
	}
}
