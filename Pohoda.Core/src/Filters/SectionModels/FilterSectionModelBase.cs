/*
 * Common base for filter sections: each section reports whether its values are default or empty,
 * and carries active, visible and editable flags. Every property-change notification a section
 * raises passes through an interception hook. The hook publishes a RecomputeDocumentSummaryMessage
 * carrying the section, except for changes to those three flags. So altering a filter value
 * prompts messenger subscribers to recompute, while toggling the section's state does not.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Velsara.Common.Extensions;
using System.ComponentModel;

namespace Pohoda.Core.Filters.SectionModels
{
    public abstract class FilterSectionModelBase : MvxNotifyPropertyChanged, IFilterSectionModel
    {
        public abstract bool IsDefault();
        public abstract bool IsEmpty();
        private bool isActive;
        public bool IsActive
        {
            get => this.isActive;
            set
            {
                if (this.isActive == value)
                    return;
                this.isActive = value;
                this.RaisePropertyChanged(nameof(IsActive));
            }
        }
        /// <summary>
        /// IsVisible and IsEditable start true, while IsActive starts false.
        /// </summary>
        private bool isVisible = true;
        public bool IsVisible
        {
            get => this.isVisible;
            set
            {
                if (this.isVisible == value)
                    return;
                this.isVisible = value;
                this.RaisePropertyChanged(nameof(IsVisible));
            }
        }
        private bool isEditable = true;
        public bool IsEditable
        {
            get => this.isEditable;
            set
            {
                if (this.isEditable == value)
                    return;
                this.isEditable = value;
                this.RaisePropertyChanged(nameof(IsEditable));
            }
        }

        /// <summary>
        /// The messenger is resolved from the IoC container on each qualifying change; the base
        /// result is returned as is, so this hook adds the message without deciding whether the
        /// event is raised.
        /// </summary>
        protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (changedArgs.PropertyName.NotIn(nameof(this.IsActive), nameof(this.IsVisible), nameof(this.IsEditable)))
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new RecomputeDocumentSummaryMessage(this));
            return base.InterceptRaisePropertyChanged(changedArgs);
        }
    }
}
