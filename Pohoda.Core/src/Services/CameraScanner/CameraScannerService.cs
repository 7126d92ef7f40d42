/*
 * Drives a continuous barcode camera scanner for view models and reports its outcome.
 * ShowCameraScanner checks camera permission, clears the view model's Keyword and starts scanning.
 * Each scan result writes the decoded text to Keyword and sets isTextScanned, and one of the
 * Handle methods then gives toast and sound feedback, clears the flag and may close the camera.
 * GetResolution starts the scanner only to capture the resolution list the scanner hands to the
 * resolution selector, delivered through a TaskCompletionSource. IsCameraCurrentlyShown and
 * isTextScanned are shared state: the Handle methods do nothing unless both are true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.Audio;
using Pohoda.Core.Util;
using Xamarin.Essentials;
using ZXing;
using ZXing.Mobile;

namespace Pohoda.Core.Services.CameraScanner
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class CameraScannerService : ICameraScannerService
    {
        /// <summary>
        /// Set by each scan result and cleared by whichever Handle method reacts, so one scan
        /// produces at most one round of feedback.
        /// </summary>
        private bool isTextScanned;

        /// <summary>
        /// Created by ScanForGettingResolutionList and completed by ProcessAvailableResolutions;
        /// while it is null, the selector does not report resolutions.
        /// </summary>
        private TaskCompletionSource<List<DataTypes.CameraScannerResolution>>
            loadCameraScannerResolutionListTaskCompletionSource;

        private ICameraScanner scanner;
        private IUserInteractionService userInteractionService;
        private IAudioPlayerService audioPlayerService;
        private MobileBarcodeScanningOptions customScanningOptions;

        public bool IsCameraCurrentlyShown { get; set; }

        private ICameraScanner Scanner => scanner ??= Mvx.IoCProvider.Resolve<ICameraScanner>();

        private CompanyDeviceSettings DeviceSettings => App.Session.DeviceSettings;

        private IUserInteractionService UserInteractionService => userInteractionService ??=
            Mvx.IoCProvider.Resolve<IUserInteractionService>();

        private IAudioPlayerService AudioPlayerService => audioPlayerService ??=
            Mvx.IoCProvider.Resolve<IAudioPlayerService>();

        /// <summary>
        /// Built once, so the continuous-scan interval is read from device settings only on first
        /// use, and later settings changes do not reach it.
        /// </summary>
        private MobileBarcodeScanningOptions CustomScanningOptions => customScanningOptions ??= new()
        {
            DelayBetweenContinuousScans = DeviceSettings.ContinuousScanningInterval,
            InitialDelayBeforeAnalyzingFrames = 300,
            DelayBetweenAnalyzingFrames = 150,
            TryHarder = true,
            TryInverted = true,
            DisableAutofocus = false,
            UseNativeScanning = true,
            PureBarcode = false,
            AutoRotate = false,
            PossibleFormats = new()
            {
                BarcodeFormat.EAN_13,
                BarcodeFormat.EAN_8,
                BarcodeFormat.CODE_39,
                BarcodeFormat.CODE_93,
                BarcodeFormat.CODE_128,
                BarcodeFormat.QR_CODE
            },
            CameraResolutionSelector = GetOptimalCameraResolutionMatchingControlRatio
        };

        /// <summary>
        /// Called by the scanner with its supported resolutions; it first hands the list to any
        /// pending GetResolution request, then picks the resolution to use.
        /// </summary>
        private CameraResolution GetOptimalCameraResolutionMatchingControlRatio(
            List<CameraResolution> availableResolutions)
        {
            ProcessAvailableResolutions(availableResolutions);

            // A manual choice wins only when automatic selection is off and both saved dimensions
            // are positive; a null DeviceSettings falls through to automatic choice.
            if (DeviceSettings?.ShouldAutomaticallyChooseCameraScannerResolution == false
                && DeviceSettings.CameraScannerResolutionWidth > 0
                && DeviceSettings.CameraScannerResolutionHeight > 0)
            {
                return new()
                {
                    Width = DeviceSettings.CameraScannerResolutionWidth,
                    Height = DeviceSettings.CameraScannerResolutionHeight
                };
            }

            // Display width over height, as a double, is the ratio to match.
            var controlRatio = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Width / Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Height;

            (CameraResolution, double)? result = null;

            foreach (var resolution in availableResolutions)
            {
                // Resolutions with either side under 720 pixels are skipped; if none remain, null
                // is returned.
                if (resolution.Height < 720 || resolution.Width < 720)
                {
                    continue;
                }

                var resolutionRatio = (double)resolution.Width / resolution.Height;

                var difference = Math.Abs(controlRatio - resolutionRatio);

                // The strict comparison keeps the first of equally close candidates. For example,
                // a display ratio of 0.5 with 1280x960 (1.33, off by 0.83) and 1920x1080 (1.78,
                // off by 1.28) picks 1280x960, while 640x480 is never considered.
                if (result is null || result.Value.Item2 > difference)
                {
                    result = (resolution, difference);
                }
            }

            return result?.Item1;
        }

        /// <summary>
        /// Checks the current status first and requests permission only when it is not granted; a
        /// refused request shows a warning and returns false.
        /// </summary>
        public async Task<bool> HasCameraPermissionGranted()
        {
            if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>() == PermissionStatus.Granted)
            {
                return true;
            }

            if (await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>() == PermissionStatus.Granted)
            {
                return true;
            }

            await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Warning,
                SharedStrings.CameraScannerPermissionWarning);

            return false;
        }

        public async Task ShowCameraScanner<TViewModel>(TViewModel viewModel)
            where TViewModel : ICameraScannerSupportViewModel
        {
            if (!await HasCameraPermissionGranted())
            {
                return;
            }

            LogProvider.EventLog.LogEvent(LoggedEvent.Create("CameraScannerUsed"));

            // The view model's Keyword is the channel for scanned text, so it starts empty.
            viewModel.Keyword = string.Empty;

            StartScanner(viewModel);
        }

        public void StartScanner<TViewModel>(TViewModel viewModel)
            where TViewModel : ICameraScannerSupportViewModel
        {
            Scanner.CreateWithCustomOverlay();
            // Every result goes to ProcessCameraScanResult, bound to this view model.
            Scanner.ScanContinuously(CustomScanningOptions,
                result => { ProcessCameraScanResult(viewModel, result); });

            IsCameraCurrentlyShown = true;

            // When camera is started, give it a moment to focus before attempting to enable torch:
            Task.Run(async () =>
            {
                await Task.Delay(DelayConstants.CameraScannerTorchInitializationDelay);
                // Runs off the calling thread and is not awaited, so StartScanner returns before
                // the torch is set.
                Scanner.Torch(App.Session.DeviceSettings.IsTorchAutomatic);
            });
        }


        public async Task<List<DataTypes.CameraScannerResolution>> GetResolution()
        {
            if (!await HasCameraPermissionGranted())
            {
                return null;
            }

            // A failed start yields null, which becomes an empty list, while denied permission
            // returns null, so callers can tell the two cases apart.
            return await ScanForGettingResolutionList() ?? new();
        }

        private void ProcessCameraScanResult<TViewModel>(TViewModel viewModel, Result result)
            where TViewModel : ICameraScannerSupportViewModel
        {
            // not continuous, stop
            if (!DeviceSettings.IsContinuousScanningActive)
            {
                Scanner.ToggleAnalysis();
            }

            // The flag is set before Keyword, so anything reached from the Keyword change already
            // sees a pending scan; otherwise the Handle methods return early.
            isTextScanned = true;

            viewModel.Keyword = result.Text;
        }

        public void CloseScanner()
        {
            IsCameraCurrentlyShown = false;
            Scanner.Cancel();
        }

        public void HandleCameraScannerWhenOneItemFound()
        {
            if (!IsCameraCurrentlyShown || !isTextScanned)
            {
                return;
            }

            isTextScanned = false;
            UserInteractionService.ShowToast(SharedStrings.ItemTemplateFound);
            // Feedback plays before CloseScanner because PlayBeepOrErrorWhenCameraScannerShown
            // stays silent once IsCameraCurrentlyShown is false.
            PlayBeepOrErrorWhenCameraScannerShown(isOk: true);
            CloseScanner();
        }

        public void HandleCameraScannerWhenMultipleItemsFound()
        {
            if (!IsCameraCurrentlyShown || !isTextScanned)
            {
                return;
            }

            isTextScanned = false;

            UserInteractionService.ShowToast(SharedStrings.MoreItemTemplatesFound);

            // Closing first rules out PlayBeepOrErrorWhenCameraScannerShown, so the sound setting
            // is checked here and the beep is played directly.
            CloseScanner();

            if (DeviceSettings.IsScanningSoundAllowed)
            {
                AudioPlayerService.PlayBeep();
            }
        }

        public void HandleCameraScannerWhenNoItemFound<TViewModel>(TViewModel viewModel)
            where TViewModel : ICameraScannerSupportViewModel
        {
            if (!IsCameraCurrentlyShown || !isTextScanned)
            {
                return;
            }

            // The camera stays open and Keyword is cleared, so the user can scan again.
            isTextScanned = false;

            UserInteractionService.ShowToast(SharedStrings.ItemTemplateNotFound);
            viewModel.Keyword = string.Empty;

            if (DeviceSettings.IsScanningSoundAllowed)
            {
                AudioPlayerService.PlayError();
            }
        }

        public void PlayBeepOrErrorWhenCameraScannerShown(bool isOk)
        {
            if (!IsCameraCurrentlyShown || !DeviceSettings.IsScanningSoundAllowed)
            {
                return;
            }

            if (isOk)
            {
                AudioPlayerService.PlayBeep();
            }
            else
            {
                AudioPlayerService.PlayError();
            }
        }

        /// <summary>
        /// The returned task completes when the scanner calls the resolution selector; if
        /// starting fails it is logged and the task completes with null.
        /// </summary>
        private Task<List<DataTypes.CameraScannerResolution>> ScanForGettingResolutionList()
        {
            // Each call gets a fresh source; an earlier one that never completed is dropped.
            loadCameraScannerResolutionListTaskCompletionSource = new();

            try
            {
                Scanner.CreateWithCustomOverlay();
                // The scan callback ignores results; only the resolution selector in the options
                // matters here.
                Scanner.ScanContinuously(CustomScanningOptions, ProcessScanResult);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e,
                    $"{GetType().Name}.ScanForGettingResolutionList(): failed to starts camera scanning ."));
                loadCameraScannerResolutionListTaskCompletionSource.TrySetResult(null);
            }

            return loadCameraScannerResolutionListTaskCompletionSource.Task;
        }

        /// <summary>
        /// Not needed
        /// </summary>
        private void ProcessScanResult(Result result)
        {
            // do nothing
        }

        private void ProcessAvailableResolutions(IEnumerable<CameraResolution> availableResolutions)
        {
            // Without a pending request, the resolution list is not copied.
            if (loadCameraScannerResolutionListTaskCompletionSource is null)
            {
                return;
            }

            try
            {
                var result = availableResolutions.Select(resolution =>
                        new DataTypes.CameraScannerResolution
                        {
                            Width = resolution.Width,
                            Height = resolution.Height
                        })
                    .ToList();

                // TrySetResult succeeds only the first time; later selector calls during normal
                // scanning leave the completed task as it was.
                loadCameraScannerResolutionListTaskCompletionSource.TrySetResult(result);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e,
                    $"{GetType().Name}.ProcessAvailableResolutions(): failed to set loaded camera scanner resolution list."));
            }
        }
    }
}
