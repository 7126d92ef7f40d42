/*
 * Screen where the user chooses to generate new numerical series or to transfer them from another
 * device. It closes with a CommonOperationResult that tells whether the user went through with it.
 * On initialization it loads the device list from the service and preselects the first device; a
 * failed load shows an alert and closes with a negative result. Confirming asks a yes/no question;
 * a transfer also checks the connection and calls the service with the selected device's Guid.
 * Several computed properties depend on the selection, the device list and the agreement box, so
 * each setter raises notifications for the properties derived from it.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Transfer.Dto;
using Pohoda.Core.DataModels.NumericalSeries.DeviceTransfer;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.NumericalSeries
{
	public class NumericalSeriesAdministrationViewModel : ViewModelBase<NavigationParentItemDetail>, IMvxViewModelResult<CommonOperationResult>
	{
		private readonly NumericalSeriesAdministrationService numericalSeriesAdministrationService;
		private OptionItem selectedNumericalSeriesHandlingOption;
		private List<DeviceWithNumericalSeriesDto> deviceList;
		private DeviceWithNumericalSeriesDto selectedDevice;
		private bool isAgreementConfirmed;

		/// <summary>
		/// These options are compared by reference, so only these two static instances count as the
		/// two choices.
		/// </summary>
		public static readonly OptionItem GenerateNewNumericalSeriesOption = new OptionItem(SharedStrings.NumericalSeriesGenerateNew);
		public static readonly OptionItem TransferNumericalSeriesFromDeviceOption = new OptionItem(SharedStrings.NumericalSeriesTransferFromDevice);

		public TaskCompletionSource<object> CloseCompletionSource { get; set; }

		public List<OptionItem> NumericalSeriesHandlingOptionList
			=> new List<OptionItem> { GenerateNewNumericalSeriesOption, TransferNumericalSeriesFromDeviceOption };

		public string SelectedNumericalSeriesHandlingText => SelectedNumericalSeriesHandlingOption.Text;

		public OptionItem SelectedNumericalSeriesHandlingOption
		{
			// Until something is chosen, the getter falls back to generating new series and stores
			// that choice on first read.
			get => selectedNumericalSeriesHandlingOption ?? (selectedNumericalSeriesHandlingOption = GenerateNewNumericalSeriesOption);
			set
			{
				if (selectedNumericalSeriesHandlingOption == value)
				{
					return;
				}

				selectedNumericalSeriesHandlingOption = value;

				RaisePropertyChanged(() => SelectedNumericalSeriesHandlingOption);
				RaisePropertyChanged(() => IsNumericalSeriesTransferOptionSelected);
				RaisePropertyChanged(() => IsConfirmButtonEnabled);
				RaisePropertyChanged(() => SelectedNumericalSeriesHandlingText);
			}
		}

		public bool IsNumericalSeriesTransferOptionSelected => SelectedNumericalSeriesHandlingOption == TransferNumericalSeriesFromDeviceOption;

		/// <summary>
		/// True when the loaded device list has at least one entry.
		/// </summary>
		public bool ExistAnySourceDevice => DeviceList.Any();

		public List<DeviceWithNumericalSeriesDto> DeviceList
		{
			get => deviceList;
			set
			{
				if (deviceList == value)
				{
					return;
				}

				deviceList = value;
				RaisePropertyChanged(() => DeviceList);
				RaisePropertyChanged(() => ExistAnySourceDevice);
				RaisePropertyChanged(() => IsConfirmButtonEnabled);
			}
		}

		public DeviceWithNumericalSeriesDto SelectedDevice
		{
			get => selectedDevice;
			set
			{
				if (selectedDevice == value)
				{
					return;
				}

				selectedDevice = value;
				RaisePropertyChanged(() => SelectedDevice);
				RaisePropertyChanged(() => SelectedDeviceOperatingSystem);
			}
		}

		public ICommand DeviceListInfoIconCommand => new MvxAsyncCommand(() => UserInteractionService.ShowAlertDialogAsync(string.Empty, SharedStrings.NumericalSeriesAdministrationDeviceListInfoText));
		/// <summary>
		/// Null when no device is selected; otherwise the OS name and its version are joined with
		/// one space.
		/// </summary>
		public string SelectedDeviceOperatingSystem => SelectedDevice == null ? null : Enumerables.Create(SelectedDevice.DeviceOs, SelectedDevice.DeviceOsVersion).JoinStringsWith(" ");
		public ICommand ShowNumericalSeriesCommand => new MvxAsyncCommand(ShowNumericalSeries);

		public bool IsAgreementConfirmed
		{
			get => isAgreementConfirmed;
			set
			{
				if (isAgreementConfirmed == value)
				{
					return;
				}

				isAgreementConfirmed = value;
				RaisePropertyChanged(() => IsAgreementConfirmed);
				RaisePropertyChanged(() => IsConfirmButtonEnabled);
			}
		}

		public MvxAsyncCommand ConfirmCommand => new MvxAsyncCommand(ConfirmAsync);
		/// <summary>
		/// Generating new series is always allowed; a transfer needs at least one device and a
		/// confirmed agreement. For example, transfer chosen with two devices and the agreement
		/// unchecked gives false.
		/// </summary>
		public bool IsConfirmButtonEnabled => !IsNumericalSeriesTransferOptionSelected || (ExistAnySourceDevice && IsAgreementConfirmed);

		public NumericalSeriesAdministrationViewModel()
		{
			numericalSeriesAdministrationService = Mvx.IoCProvider.Resolve<NumericalSeriesAdministrationService>();
		}

		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();

			try
			{
				LoadingText = SharedStrings.DeviceNumericalSeriesInfoLoading;
				// The busy indicator starts with a delay and is finished in the finally block,
				// including when the load fails and the screen closes.
				BusyActionActivatorService.StartBusyActionWithDelay();
				ApiResponse<GetDeviceNumericalSeriesInfoResponseDto> result = await numericalSeriesAdministrationService.GetDeviceNumericalSeriesInfo();
				if (!result.IsSuccess)
				{
					if (result.Exception != null)
					{
						LogProvider.ErrorLog.LogError(LoggedError.Create(result.Exception, $"{GetType().FullName}.{nameof(ConfirmAsync)}"));
					}

					await UserInteractionService.ShowAlertAsync(SharedStrings.NumericalSeriesInfoLoadingError);
					// A failed load closes the screen with IsOk false, so the caller sees the
					// administration as not completed.
					await NumericalSeriesAdministrationCompletedAsync(false);
					return;
				}

				DeviceList = result.Data.DeviceWithNumericalSeriesList;

				// Preselecting the first device gives the transfer question and the transfer call
				// a device to work with.
				if (DeviceList.Any())
				{
					SelectedDevice = DeviceList.First();
				}
			}
			finally
			{
				BusyActionActivatorService.FinishBusyAction();
			}
		}

		private async Task ShowNumericalSeries()
		{
			// The selected device reaches the next screen through the static cache rather than
			// through a navigation parameter.
			NavigationStaticCache.CachedObject = SelectedDevice;
			await NavigateToAsync<DeviceNumericalSeriesListViewModel>();
		}

		public async Task<bool> ConfirmAsync()
		{
			// For a transfer, the question names the selected device by its display name.
			string question = SelectedNumericalSeriesHandlingOption == GenerateNewNumericalSeriesOption
				? SharedStrings.NumericalSeriesAdministrationGenerateNewConfirmationQuestion
				: string.Format(SharedStrings.NumericalSeriesAdministrationTransferConfirmationQuestion, SelectedDevice.DisplayName);
			// Answering no returns false and leaves the screen open.
			if (!await UserInteractionService.ShowYesNoDialogAsync(string.Empty, question))
			{
				return false;
			}

			if (SelectedNumericalSeriesHandlingOption == TransferNumericalSeriesFromDeviceOption)
			{
				// Checked before any service call; without a connection the screen stays open.
				if (!CrossConnectivity.Current.IsConnected)
				{
					await UserInteractionService
						.ShowAlertDialogAsync(SharedStrings.NumericalSeriesTransfer, SharedStrings.CannotTransferNumericalSeriesNoInternetConnection);
					return false;
				}

				ApiResponse result;
				// The progress indicator is disposed once the transfer call completes, before any
				// result dialog appears.
				using (DoWithProgressIndicator(SharedStrings.NumericalSeriesTransferInProgress))
				{
					result = await numericalSeriesAdministrationService.TransferNumericalSeriesFromDevice(SelectedDevice.Guid);
				}

				// On failure, any exception is logged, an alert is shown and the screen stays open
				// with a false return.
				if (!result.IsSuccess)
				{
					if (result.Exception != null)
					{
						LogProvider.ErrorLog.LogError(LoggedError.Create(result.Exception, $"{GetType().FullName}.{nameof(ConfirmAsync)}"));
					}

					await UserInteractionService.ShowAlertDialogAsync(string.Empty, SharedStrings.NumericalSeriesTransferError);
					return false;
				}

				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.NumericalSeriesTransfer, SharedStrings.NumericalSeriesTransferFinished);
			}

			// Reached after a confirmed generate-new choice or a successful transfer; closes with
			// IsOk true.
			await NumericalSeriesAdministrationCompletedAsync(true);
			return true;
		}

		public async Task<bool> CancelAsync()
		{
			// Closes with IsOk false only if the user confirms the cancellation; otherwise returns
			// false and nothing changes.
			if (await UserInteractionService.ShowYesNoDialogAsync(string.Empty, SharedStrings.NumericalSeriesAdministrationCancellationConfirmation))
			{
				await NumericalSeriesAdministrationCompletedAsync(false);
				return true;
			}

			return false;
		}

		private async Task NumericalSeriesAdministrationCompletedAsync(bool isOk)
		{
			// Closing with a result object hands the CommonOperationResult back to the screen that
			// navigated here.
			await NavigationService.Close(this, new CommonOperationResult { IsOk = isOk })
										;
		}

		public override void ViewDestroy(bool viewFinishing = true)
		{
			this.CancelCloseCompletionSourceWhenViewDestroyed(viewFinishing);
			base.ViewDestroy(viewFinishing);
		}
	}
}
