/*
 * Base for filter section view models, wrapping one section model and exposing its active, visible
 * and editable flags for binding. Assigning Filter moves the change handler from the old model to
 * the new one, so model-side visibility and editability changes reach the view. Every other
 * property change raised by a derived view model publishes a message that asks the document
 * summary to recompute.
 */
using System.ComponentModel;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Messenger;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public abstract class FilterSectionViewModelBase<TFilter> :
        MvxViewModel, IFilterSectionWithToggleSupportViewModel
        where TFilter : FilterSectionModelBase
    {
        private TFilter filter;

        public TFilter Filter
        {
            get => filter;
            set => SetFilterValue(value);
        }
        
        object IFilterSectionViewModel.Filter
        {
            get => Filter;
            // A value of another type throws InvalidCastException; null passes the cast.
            set => Filter = (TFilter) value;
        }

        public bool IsFilterActive
        {
            // Reading any of these three flags needs Filter to be set first, or it throws
            // NullReferenceException.
            get => Filter.IsActive;
            set
            {
                // navazna zmena modelu v set property
                Filter.IsActive = value;
                RaisePropertyChanged(nameof(IsFilterActive));
            }
        }

        public string FilterTitle { get; set; }

        public bool IsFilterVisible
        {
            get => Filter.IsVisible;
            set
            {
                // navazna zmena modelu je v set property  
                Filter.IsVisible = value;
                RaisePropertyChanged(nameof(IsFilterVisible));
            }
        }
        public virtual bool IsFilterEditable
        {
            get => Filter.IsEditable;
            set
            {
                // navazna zmena modelu je v set property
                Filter.IsEditable = value;
                RaisePropertyChanged(nameof(IsFilterEditable));
            }
        }
        /// <summary>
        /// Builds a new command on each read; executing it flips the section's active state.
        /// </summary>
        public ICommand TitleRowClickCommand => new MvxCommand(() => IsFilterActive = !IsFilterActive);

        protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            // recompute pro jakoukoliv zmenu vlastnosti nesouvisejici s viditelnosti v tabulce filtru 
            if (changedArgs.PropertyName.NotIn(nameof(IsFilterActive), nameof(IsFilterVisible), nameof(IsFilterEditable)))
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RecomputeDocumentSummaryMessage(this));
            }
            
            return base.InterceptRaisePropertyChanged(changedArgs);
        }

        protected virtual void SetFilterValue(TFilter value)
        {
            // Detaching first keeps a replaced model from calling back into this view model, and
            // reassigning the same model still leaves just one handler.
            if (filter != null)
            {
                filter.PropertyChanged -= FilterOnPropertyChanged;
            }

            filter = value;

            if (filter != null)
            {
                filter.PropertyChanged += FilterOnPropertyChanged;
            }

            // Only the Filter notification leads to a recompute message; the other three names are
            // excluded in the interceptor.
            RaisePropertyChanged(nameof(Filter));
            RaisePropertyChanged(nameof(IsFilterActive));
            RaisePropertyChanged(nameof(IsFilterVisible));
            RaisePropertyChanged(nameof(IsFilterEditable));
        }

        protected virtual void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsVisible and IsEditable are forwarded; an IsActive change made on the model
            // itself is not re-raised here.
            if (e.PropertyName == nameof(FilterSectionModelBase.IsVisible))
            {
                RaisePropertyChanged(nameof(IsFilterVisible));
            }
            else if(e.PropertyName == nameof(FilterSectionModelBase.IsEditable))
            {
                RaisePropertyChanged(nameof(IsFilterEditable));
            }
        }
    }
}
