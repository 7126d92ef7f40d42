/*
 * A filter section of three synchronisation-state flags, each of which notifies on change so that
 * the base publishes a recompute message.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class SynchronizationStatusFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// Default and empty only when Paused, IsSynchronized and NotSynchronized are all set.
        /// Clearing any one gives false, and a new instance, with every flag false, is not default.
        /// </summary>
        public override bool IsDefault() => this.Paused && this.IsSynchronized && this.NotSynchronized;
        public override bool IsEmpty() => this.IsDefault();

        private bool notSynchronized;
        public bool NotSynchronized
        {
            get => this.notSynchronized;
            set
            {
                if (this.notSynchronized == value)
                    return;
                this.notSynchronized = value;
                this.RaisePropertyChanged(nameof(NotSynchronized));
            }
        }
        private bool isSynchronized;
        public bool IsSynchronized
        {
            get => this.isSynchronized;
            set
            {
                if (this.isSynchronized == value)
                    return;
                this.isSynchronized = value;
                this.RaisePropertyChanged(nameof(IsSynchronized));
            }
        }
        private bool paused;
        public bool Paused
        {
            get => this.paused;
            set
            {
                if (this.paused == value)
                    return;
                this.paused = value;
                this.RaisePropertyChanged(nameof(Paused));
            }
        }
    }
}
