/*
 * Android barcode scanner built on ZXing's MobileBarcodeScanner, with a custom overlay inflated
 * from the current top activity. The overlay's buttons pause or resume analysis, toggle the torch
 * and cancel. isAnalyzing records the analysis state and decides whether the scan button or the
 * description is shown. A screen-off receiver closes the scanner when the screen turns off while
 * the camera is shown. CreateWithCustomOverlay must run before ToggleAnalysis, because the
 * visibility update dereferences the views that CreateWithCustomOverlay finds.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Base;
using Pohoda.Core.Services.CameraScanner;
using Pohoda.Core.Util;
using Pohoda.Droid.Services.Receivers;
using System;
using ZXing.Mobile;

#nullable enable

namespace Pohoda.Droid.Services.CameraScanner
{
	[IocRegisterIncludingInterfacesAsMultiInstance]
	public class DroidCameraScanner : MobileBarcodeScanner, ICameraScanner
	{
		private Button? scanButton;

		private TextView? description;

		/// <summary>
		/// Starts true, so the first toggle pauses analysis and reveals the scan button.
		/// </summary>
		private bool isAnalyzing = true;

		private ScreenOffReceiver? screenOffReceiver;

		public void InitializeScanner(Application application)
		{
			Initialize(application);
		}

		public void UninitializeScanner(Application application)
		{
			Uninitialize(application);
		}

		public void CreateWithCustomOverlay()
		{
			this.UseCustomOverlay = true;
			Android.App.Activity currentActivity = Mvx.IoCProvider.Resolve<ICurrentActivityResolver>().CurrentTopActivity;
			this.CustomOverlay = currentActivity.LayoutInflater.Inflate(Resource.Layout.camera_scanner_overlay, null);
			if (this.CustomOverlay == null)
			{
				return;
			}
			scanButton = (Button)this.CustomOverlay.FindViewById(Resource.Id.startScanButton);
			if (scanButton != null)
			{
				scanButton.Text = Core.SharedStrings.CameraScannerScan;
				// The button stays hidden while analysing and appears only after a toggle pauses
				// analysis.
				scanButton.Visibility = ViewStates.Gone;
				scanButton.Click += delegate
				{
					ToggleAnalysis();
				};
			}
			Button torchButton = (Button)this.CustomOverlay.FindViewById(Resource.Id.toggleTorchButton);
			if (torchButton != null)
			{
				torchButton.Text = Core.SharedStrings.CameraScannerTorch;
				// Shown only if the package manager reports a camera flash; a null package manager
				// also hides it.
				torchButton.Visibility = (Application.Context.PackageManager?.HasSystemFeature("android.hardware.camera.flash") ?? false) ? ViewStates.Visible : ViewStates.Gone;
				torchButton.Click += delegate
				{
					ToggleTorch();
				};
			}
			ImageButton cancelButton = (ImageButton)this.CustomOverlay.FindViewById(Resource.Id.closeCameraButton);
			if (cancelButton != null)
			{
				cancelButton.Click += delegate
				{
					Cancel();
				};
			}
			description = (TextView)this.CustomOverlay.FindViewById(Resource.Id.descriptionTextView);
			if (description != null)
			{
				description.Text = Core.SharedStrings.CameraScannerDescription;
			}
		}

		public void ToggleAnalysis()
		{
			if (isAnalyzing)
			{
				PauseAnalysis();
			}
			else
			{
				ResumeAnalysis();
			}
			// The flag is flipped after the pause or resume call, so the visibility update
			// reflects the new state.
			isAnalyzing = !isAnalyzing;
			HandleVisibilityOfScannerAnalysisDependentControls();
		}

		public void RegisterScreenOffReceiver(ContextWrapper contextWrapper, ICameraScannerSupportViewModel cameraScannerSupportViewModel)
		{
			// The receiver is created only once, so later registrations reuse the first callback
			// and its captured view model.
			if (screenOffReceiver == null)
			{
				screenOffReceiver = new ScreenOffReceiver(delegate
				{
					if (cameraScannerSupportViewModel.CameraScannerService.IsCameraCurrentlyShown)
					{
						cameraScannerSupportViewModel.CameraScannerService.CloseScanner();
					}
				});
			}
			contextWrapper.RegisterReceiver(screenOffReceiver, new IntentFilter("android.intent.action.SCREEN_OFF"));
		}

		public void UnRegisterScreenOffReceiver(ContextWrapper contextWrapper)
		{
			// Exceptions from unregistering are swallowed, and the field is cleared only when
			// unregistering succeeds.
			try
			{
				if (screenOffReceiver != null)
				{
					contextWrapper.UnregisterReceiver(screenOffReceiver);
					screenOffReceiver = null;
				}
			}
			catch (Exception)
			{
			}
		}

		private void HandleVisibilityOfScannerAnalysisDependentControls()
		{
			// Visibility is changed on the main thread through the MvvmCross dispatcher.
			Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(delegate
			{
				description!.Visibility = (isAnalyzing ? ViewStates.Visible : ViewStates.Gone);
				scanButton!.Visibility = ((!isAnalyzing) ? ViewStates.Visible : ViewStates.Gone);
			});
		}
	}
}
