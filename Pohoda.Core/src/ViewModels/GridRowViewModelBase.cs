/*
 * Wraps one entity as a grid row and forwards the entity's PropertyChanged events to the
 * overridable DataOnPropertyChanged, which does nothing here. Setting Data moves the subscription
 * from the old entity to the new one, so a row stops listening to an entity it has replaced.
 * Assigning the same instance returns early, which avoids subscribing twice. LocalizedIconNames is
 * resolved on first use and cached.
 */
using System.ComponentModel;
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.Constants;

namespace Pohoda.Core.ViewModels
{
	public class GridRowViewModelBase<TEntity> : MvxNotifyPropertyChanged, IGridRowViewModel<TEntity> where TEntity : class, IMvxNotifyPropertyChanged
	{
		private TEntity data;
		private LocalizedIconNames localizedIconNames;

		public TEntity Data
		{
			get { return data; }
			set
			{
				if(data == value)
				{
					return;
				}

				if(data != null)
				{
					((INotifyPropertyChanged)data).PropertyChanged -= DataOnPropertyChanged;
				}

				data = value;
				if(data != null)
				{
					((INotifyPropertyChanged)data).PropertyChanged += DataOnPropertyChanged;
				}

				RaisePropertyChanged(() => Data);
			}
		}

		public LocalizedIconNames LocalizedIconNames => localizedIconNames ?? (localizedIconNames = Mvx.IoCProvider.Resolve<LocalizedIconNames>());

		public GridRowViewModelBase(TEntity data)
		{
			Data = data;
		}

		protected virtual void DataOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
	}
}
