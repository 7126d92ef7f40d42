/*
 * Drives the camera barcode scanner for view models that support it: permission check, resolution
 * list, starting, showing and closing, and reactions when a scan finds one, several or no items.
 * IsCameraCurrentlyShown is settable shared state. Of the three scan-result handlers, only the
 * no-item handler takes the view model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Services.CameraScanner
{
    public interface ICameraScannerService
    {
        bool IsCameraCurrentlyShown { get; set; }

        Task<bool> HasCameraPermissionGranted();

        void StartScanner<TViewModel>(TViewModel viewModel) where TViewModel : ICameraScannerSupportViewModel;

        Task ShowCameraScanner<TViewModel>(TViewModel viewModel) where TViewModel : ICameraScannerSupportViewModel;

        Task<List<CameraScannerResolution>> GetResolution();

        void CloseScanner();

        void HandleCameraScannerWhenOneItemFound();

        void HandleCameraScannerWhenMultipleItemsFound();

        void HandleCameraScannerWhenNoItemFound<TViewModel>(TViewModel viewModel)
            where TViewModel : ICameraScannerSupportViewModel;

        void PlayBeepOrErrorWhenCameraScannerShown(bool isOk);
    }
}
