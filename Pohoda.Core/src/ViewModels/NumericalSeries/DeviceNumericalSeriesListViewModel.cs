/*
 * Shows one device's numerical series, using a device object that an earlier screen left in
 * NavigationStaticCache instead of loading it. Setting Device notifies the properties that are
 * read from it, so bindings refresh together. Paging does nothing here, because the whole list
 * arrives with the device.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.NumericalSeries.DeviceTransfer;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.NumericalSeries
{
	public class DeviceNumericalSeriesListViewModel : ViewModelBase<NavigationParentItemDetail>, ILoadMoreListViewModel, IEmptyListViewModel
	{
		public override string Title => SharedStrings.DeviceNumericalSeriesList;

		public bool IsListEmpty
		{
			get
			{
				// Returns true when the list is null or empty and false when it has items.
				return this.Device?.NumericalSeriesList?.Any() != true;
			}
		}

        public string GridIsEmptyText => SharedStrings.ListNoItems;
        private DeviceWithNumericalSeriesDto device;

		public DeviceWithNumericalSeriesDto Device
		{
			get => this.device;
			// The check compares references. DeviceOperatingSystem and IsListEmpty have no backing
			// fields of their own, so they are raised here whenever the device changes.
			set
			{
				if (this.device == value)
				{
					return;
				}

				this.device = value;
				this.RaisePropertyChanged(nameof(Device));
				this.RaisePropertyChanged(nameof(DeviceOperatingSystem));
				this.RaisePropertyChanged(nameof(IsListEmpty));
			}
		}

		public string DeviceOperatingSystem
		{
			get
			{
				if (this.Device == null)
				{
					return null;
				}

				// The OS name and version are joined with a single space, for example "Android"
				// and "13" give "Android 13".
				return new[] { this.Device.DeviceOs, this.Device.DeviceOsVersion }.JoinStringsWith(" ");
			}
		}

		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();

			if (NavigationStaticCache.CachedObject is not DeviceWithNumericalSeriesDto dto)
			{
				return;
			}
			
			// The cache is cleared only after a match, so a later view model cannot pick up the
			// same object. If the cache holds another type, Device stays null and the list reports
			// itself empty.
			NavigationStaticCache.CachedObject = null;
			this.Device = dto;
		}

		public Task LoadNextAsync()
		{
			return Task.CompletedTask;
		}

		public int GetCount()
		{
			// A null device or a null list both count as 0 items.
			return this.Device?.NumericalSeriesList?.Count ?? 0;
		}

		/// <summary>
		/// Starts true because nothing further can be loaded.
		/// </summary>
		public bool IsListFullyLoaded { get; set; } = true;
	}
}
