/*
 * Backs the camera scanner part of the hardware settings screen. Switch captions and visibility
 * flags are read from DeviceSettings and re-raised when the parent view model reports the matching
 * property change. The resolution list comes either from the global settings cache through
 * InitAdditionalData or, when manual resolution is turned on and no usable list exists, from
 * PrepareCameraScannerResolutionList. That method briefly starts the camera, caches the list it
 * gets and then closes the scanner. Picking a resolution writes its width and height into
 * DeviceSettings.
 */
using MvvmCross;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.CameraScanner;
using Pohoda.Core.Services.Settings;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Hardware
{
    public class HardwareScannerChildViewModel : HardwareChildViewModelBase
    {
        private ICameraScannerService cameraScannerService;
        public ICameraScannerService CameraScannerService
        {
            get
            {
                // The service is resolved from the IoC container on first access and reused
                // afterwards.
                return cameraScannerService ?? (cameraScannerService = Mvx.IoCProvider.Resolve<ICameraScannerService>());
            }
        }

        public bool AreExtendedSettingsVisible => DeviceSettings?.IsCameraScannerAllowed ?? false;

        public bool IsScanningIntervalVisible => DeviceSettings?.IsContinuousScanningActive ?? false;

        public string IsCameraScannerAllowedSwitchText =>
            DeviceSettings?.IsCameraScannerAllowed == true ? SharedStrings.HardwareUseCameraScannerOn : SharedStrings.HardwareUseCameraScannerOff;

        public string IsScanningSoundAllowedSwitchText =>
            DeviceSettings?.IsScanningSoundAllowed == true ? SharedStrings.HardwareUseCameraSoundOn : SharedStrings.HardwareUseCameraSoundOff;

        public string IsTorchAutomaticSwitchText =>
            DeviceSettings?.IsTorchAutomatic == true ? SharedStrings.HardwareUseAutomaticTorchOn : SharedStrings.HardwareUseAutomaticTorchOff;

        public string IsContinuousScanningActiveSwitchText =>
            DeviceSettings?.IsContinuousScanningActive == true ? SharedStrings.HardwareUseContinuousScanningOn : SharedStrings.HardwareUseContinuousScanningOff;

        public string ShouldAutomaticallyChooseCameraScannerResolutionSwitchText =>
            DeviceSettings?.ShouldAutomaticallyChooseCameraScannerResolution == true ? SharedStrings.AutomaticallyChooseResolution : SharedStrings.ManualResolutionSelection;

        /// <summary>
        /// Null DeviceSettings gives false, because null == false is false in C#, so the list is
        /// enabled only for an editable parent with automatic resolution explicitly off.
        /// </summary>
        public bool IsCameraScannerResolutionListEnabled => Parent?.IsEditable == true && DeviceSettings?.ShouldAutomaticallyChooseCameraScannerResolution == false;

        private CameraScannerResolution selectedCameraScannerResolution;
        public CameraScannerResolution SelectedCameraScannerResolution
        {
            get { return selectedCameraScannerResolution; }
            set
            {
                // Null values are ignored, so a failed match can never clear the selection.
                // Without DeviceSettings nothing is stored either.
                if (DeviceSettings == null || selectedCameraScannerResolution == value || value == null)
                    return;

                selectedCameraScannerResolution = value;
                DeviceSettings.CameraScannerResolutionWidth = value.Width;
                DeviceSettings.CameraScannerResolutionHeight = value.Height;
                RaisePropertyChanged(() => SelectedCameraScannerResolution);
            }
        }

        /// <summary>
        /// Milliseconds to wait after the resolution list is loaded before the scanner is closed.
        /// </summary>
        private const int DelayForCloseScannerAfterShowingCameraScreen = 600;

        private System.Collections.Generic.List<CameraScannerResolution> cameraScannerResolutionList = new System.Collections.Generic.List<CameraScannerResolution>();
        public System.Collections.Generic.List<CameraScannerResolution> CameraScannerResolutionList
        {
            get { return cameraScannerResolutionList; }
            set
            {
                if (cameraScannerResolutionList == value)
                    return;

                cameraScannerResolutionList = value;
                RaisePropertyChanged(() => CameraScannerResolutionList);
                // SelectedCameraScannerResolution is raised as well, so a bound picker re-applies
                // the selection against the new list.
                RaisePropertyChanged(() => SelectedCameraScannerResolution);
            }
        }

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            if (args.PropertyName.Equals(nameof(DeviceSettings.IsCameraScannerAllowed)))
            {
                RaisePropertyChanged(() => AreExtendedSettingsVisible);
                RaisePropertyChanged(() => IsCameraScannerAllowedSwitchText);
            }
            else if (args.PropertyName.Equals(nameof(DeviceSettings.IsContinuousScanningActive)))
            {
                RaisePropertyChanged(() => IsContinuousScanningActiveSwitchText);
                RaisePropertyChanged(() => IsScanningIntervalVisible);
            }
            else if (args.PropertyName.Equals(nameof(DeviceSettings.IsScanningSoundAllowed)))
            {
                RaisePropertyChanged(() => IsScanningSoundAllowedSwitchText);
            }
            else if (args.PropertyName.Equals(nameof(DeviceSettings.IsTorchAutomatic)))
            {
                RaisePropertyChanged(() => IsTorchAutomaticSwitchText);
            }
            else if (args.PropertyName.Equals(nameof(DeviceSettings.ShouldAutomaticallyChooseCameraScannerResolution)))
            {
                RaisePropertyChanged(() => IsCameraScannerResolutionListEnabled);
                RaisePropertyChanged(() => ShouldAutomaticallyChooseCameraScannerResolutionSwitchText);
                // The camera is started only when switching to manual resolution with a list of at
                // most one entry. For example, a cached list of four resolutions is reused without
                // opening the camera.
                if (DeviceSettings.ShouldAutomaticallyChooseCameraScannerResolution == false)
                {
                    if (CameraScannerResolutionList == null || CameraScannerResolutionList.Count <= 1)
                    {
                        PrepareCameraScannerResolutionList();
                    }
                }
            }
        }

        /// <summary>
        /// The alert is awaited before the camera starts, and the finally block closes the scanner
        /// even if GetResolution or a later step throws. Every failure is logged, never rethrown.
        /// Example: resolutions with widths 1280, 1920 and 640 are ordered as 1920, 1280, 640, and
        /// the 1920-wide entry is selected. An empty result makes Max throw after the empty list
        /// has already been assigned, and that exception is logged.
        /// </summary>
        private async void PrepareCameraScannerResolutionList()
        {
            try
            {
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Info, SharedStrings.ToLoadTheCameraScannerResolutionListTheReaderWillBeStartedForWhile);
                try
                {
                    var resolutionList = await CameraScannerService.GetResolution();

                    CameraScannerResolutionList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderByDescending(resolutionList, x => x.Width));

                    var maxWidthCameraScannerResolution = System.Linq.Enumerable.Max(CameraScannerResolutionList, m => m.Width);
                    SelectedCameraScannerResolution = System.Linq.Enumerable.FirstOrDefault(CameraScannerResolutionList, x => x.Width == maxWidthCameraScannerResolution);
                    SettingsProvider.GlobalSettings.SetCameraScannerResolutionList(CameraScannerResolutionList);
                    // The delay runs inside the try, so the scanner is closed only after it ends.
                    await Task.Delay(DelayForCloseScannerAfterShowingCameraScreen);
                }
                finally
                {
                    CameraScannerService.CloseScanner();
                }
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.{nameof(PrepareCameraScannerResolutionList)}(): failed to prepare camera scanner resolution list."));
            }
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. Nothing changes when the cache is null
        /// or empty or the parent has no data. The cached entry must match the parent data's width
        /// and height; if none does, null is assigned, which the setter ignores, so the previous
        /// selection stays.
        /// </summary>
        public Task InitAdditionalData()
        {
            var cameraScannerResolutionListCached = SettingsProvider.GlobalSettings.GetCameraScannerResolutionList();
            if (cameraScannerResolutionListCached == null || cameraScannerResolutionListCached.Count <= 0 || Parent?.Data == null)
            {
                return Task.CompletedTask;
            }

            CameraScannerResolutionList = cameraScannerResolutionListCached;
            SelectedCameraScannerResolution = System.Linq.Enumerable.FirstOrDefault(CameraScannerResolutionList, r =>
            r.Width == Parent.Data.CameraScannerResolutionWidth && r.Height == Parent.Data.CameraScannerResolutionHeight);

            return Task.CompletedTask;
        }
    }
}
