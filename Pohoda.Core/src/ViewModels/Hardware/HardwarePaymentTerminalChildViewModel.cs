/*
 * Edits the payment terminal settings held in the parent's device settings: the terminal type, its
 * port, whether it is integrated in the device, and the switch labels. InitAdditionalData selects
 * the terminal matching the stored type and only afterwards sets isInitialized. As a result, that
 * first selection keeps the stored port, while later selections replace it with the new type's
 * default port. Until initialization, the integrated flag is recomputed from whether the stored IP
 * address is the loopback address. ConnectionTestCommand runs a terminal test on a worker thread
 * and reports the result in an alert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Velsara.Common.Util;
using Velsara.Terminals.Enums;
using Velsara.Terminals.Interfaces;
using Velsara.Terminals.Models;
using Velsara.Terminals.Utils;
using Pohoda.Core.DataModels;
using Pohoda.Core.PaymentTerminals;

namespace Pohoda.Core.ViewModels.Hardware
{
    public class HardwarePaymentTerminalChildViewModel : HardwareChildViewModelBase
    {
        #region Public Properties

        /// <summary>
        /// Resolved from the IoC container on first access and cached in the field afterwards.
        /// </summary>
        public IPaymentTerminalProvider PaymentTerminalProvider =>
            paymentTerminalProvider ??= Mvx.IoCProvider.Resolve<IPaymentTerminalProvider>();

        //page - Payment
        public string IsPaymentTerminalUsedSwitchText => (DeviceSettings?.IsPaymentTerminalUsed ?? false)
            ? SharedStrings.UseTerminal
            : SharedStrings.DoNotUseTerminal;

        public string IsPaymentConfirmationRequiredSwitchText =>
            (DeviceSettings?.IsPaymentConfirmationRequired ?? false)
                ? SharedStrings.ShowPaymentConfirmation
                : SharedStrings.DontShowPaymentConfirmation;

        public string IsPaymentTerminalIntegratedInDeviceText => IsPaymentTerminalIntegratedInDevice
            ? SharedStrings.TerminalIsIntegratedInDevice
            : SharedStrings.TerminalIsNotIntegratedInDevice;

        public PaymentTerminal SelectedPaymentTerminal
        {
            get => selectedPaymentTerminal;
            set
            {
                // Without settings there is nowhere to store the type, so the selection is ignored
                // and the backing field is not changed.
                if (DeviceSettings == null || selectedPaymentTerminal == value)
                {
                    return;
                }
                
                selectedPaymentTerminal = value;

                // A null selection clears the stored terminal type.
                DeviceSettings.PaymentTerminalType = value?.PaymentTerminalType;

                // Skipped during InitAdditionalData, while isInitialized is still false, so the
                // port loaded from storage survives. Every later type change resets the port to
                // that type's default.
                if (SelectedPaymentTerminal?.PaymentTerminalType != null && isInitialized)
                {
                    DeviceSettings.PaymentTerminalPort =
                        TerminalUtils.GetPaymentTerminalDefaultPort(SelectedPaymentTerminal.PaymentTerminalType.Value);
                }

                RaisePropertyChanged(nameof(SelectedPaymentTerminal));
                // DeviceHasIntegratedTerminal is derived from the selection, so it is refreshed
                // together with it.
                RaisePropertyChanged(nameof(DeviceHasIntegratedTerminal));
            }
        }

        public bool IsPaymentTerminalIntegratedInDevice
        {
            get
            {
                if (!isInitialized) //inicializuje sa nastavenim spinneru SelectedPaymentTerminal
                {
                    isTerminalIntegrateInDevice = DeviceSettings?.PaymentTerminalIpAddress == LocalhostIp;
                }

                return isTerminalIntegrateInDevice;
            }
            set
            {
                if (isTerminalIntegrateInDevice == value)
                {
                    return;
                }

                isTerminalIntegrateInDevice = value;

                // Switching off stores an empty string, so any previously entered address is
                // discarded.
                DeviceSettings.PaymentTerminalIpAddress = value ? LocalhostIp : string.Empty;

                RaisePropertyChanged(nameof(IsPaymentTerminalIntegratedInDevice));
                RaisePropertyChanged(nameof(IsPaymentTerminalIntegratedInDeviceText));
            }
        }

        /// <summary>
        /// Zmeni sa len v pripade ak je nastaveny spinner SelectedPaymentTerminal
        /// </summary>
        public bool DeviceHasIntegratedTerminal =>
            SelectedPaymentTerminal?.PaymentTerminalType == PaymentTerminalTypeEnum.EGatewayIntegrated;

        /// <summary>
        /// Queried from the provider on every access; the result is not cached.
        /// </summary>
        public IEnumerable<PaymentTerminal> PaymentTerminals => PaymentTerminalProvider.GetSupportedPaymentTerminals();

        /// <summary>
        /// A new command instance is created on each access.
        /// </summary>
        public MvxAsyncCommand ConnectionTestCommand => new MvxAsyncCommand(ConnectionTest);

        #endregion

        #region Public Methods
        
        //payment
        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Settings changes reach this view model as parent property notifications, and only
            // these two labels depend on them.
            if (args.PropertyName.Equals(nameof(CompanyDeviceSettings.IsPaymentTerminalUsed)))
            {
                RaisePropertyChanged(nameof(IsPaymentTerminalUsedSwitchText));
            }

            if (args.PropertyName.Equals(nameof(CompanyDeviceSettings.IsPaymentConfirmationRequired)))
            {
                RaisePropertyChanged(nameof(IsPaymentConfirmationRequiredSwitchText));
            }
        }

        //payment
        public void InitAdditionalData()
        {
            //nacita sa nastavenie z db a podla neho sa inicilizuje spinner SelectedPaymentTerminal, ktory na chane spusti avsak
            //nastavenie PaymentTerminalPort, ktore sa ale z hodnoty nacitanej z db nemeni
            //neskor uz hodnotu v db meni len tento prepinac
            SelectedPaymentTerminal = PaymentTerminals.FirstOrDefault(x => x.PaymentTerminalType == DeviceSettings?.PaymentTerminalType);

            // Set after the selection above, so that first assignment took the path that keeps the
            // stored port.
            isInitialized = true;
        }

        #endregion

        #region Private Methods

        private async Task ConnectionTest()
        {
            try
            {
                // The alert is awaited inside the using, so the progress indicator is disposed
                // only after the alert task completes.
                using (Parent.DoWithProgressIndicator(SharedStrings.ConnectionTest))
                {
                    // The service is resolved anew for each test, and Task.Run keeps the test off
                    // the calling thread.
                    var operationResult = await Task.Run(() => Mvx.IoCProvider.Resolve<PaymentTerminalService>().TestConnection());
                
                    await UserInteractionService.ShowAlertDialogAsync(
                        operationResult.IsOk ? SharedStrings.Notice : SharedStrings.Error,
                        operationResult.IsOk ? SharedStrings.TerminalTestConnectionSuccess : SharedStrings.TerminalTestConnectionFailed);
                }
            }
            catch (Exception)
            {
                // Any exception, whether from resolving the service, the test or the first dialog,
                // ends in this same failure alert.
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error,
                    SharedStrings.TerminalTestConnectionFailed);
            }
        }

        #endregion

        #region Private Fields

        private IPaymentTerminalProvider paymentTerminalProvider;
        /// <summary>
        /// Stays false until InitAdditionalData has made its first selection.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// A stored terminal address equal to this loopback value means the terminal is integrated
        /// in the device.
        /// </summary>
        private const string LocalhostIp = "127.0.0.1";

        private PaymentTerminal selectedPaymentTerminal;
        private bool isTerminalIntegrateInDevice;

        #endregion
    }
}
