/*
 * A filter section of seven status flags. Each setter ignores unchanged values and otherwise
 * raises its notification, which the base turns into a recompute message. IsEmpty is defined as
 * IsDefault, so the preset below counts as both.
 */
using Pohoda.Core.Extensions;

namespace Pohoda.Core.Filters.SectionModels
{
    public class IssuedOfferStatusFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// Default is the preset with ShowFinished and ShowRejected cleared and the other five
        /// flags set. For example, all seven true gives false because ShowFinished is set, and all
        /// seven false also gives false because ShowUnfinished is cleared.
        /// </summary>
        public override bool IsDefault()
            => !this.ShowFinished && this.ShowPartiallyFinished && this.ShowPermanentDocument && !this.ShowRejected && this.ShowSentForApproval && this.ShowUnfinished && this.ShowUnfinishedAfterEndDate;

        /// <summary>
        /// Empty is defined as default, so a section left at its preset also counts as an empty
        /// filter.
        /// </summary>
        public override bool IsEmpty() => this.IsDefault();

        /// <summary>
        /// All flags start false, so a new instance is neither default nor empty until the flags
        /// are set to the preset.
        /// </summary>
        private bool showUnfinished;
        public bool ShowUnfinished
        {
            get => this.showUnfinished;
            set
            {
                if (this.showUnfinished == value)
                    return;
                this.showUnfinished = value;
                this.RaisePropertyChanged(nameof(ShowUnfinished));
            }
        }
        private bool showUnfinishedAfterEndDate;
        public bool ShowUnfinishedAfterEndDate
        {
            get => this.showUnfinishedAfterEndDate;
            set
            {
                if (this.showUnfinishedAfterEndDate == value)
                    return;
                this.showUnfinishedAfterEndDate = value;
                this.RaisePropertyChanged(nameof(ShowUnfinishedAfterEndDate));
            }
        }
        private bool showPartiallyFinished;
        public bool ShowPartiallyFinished
        {
            get => this.showPartiallyFinished;
            set
            {
                if (this.showPartiallyFinished == value)
                    return;
                this.showPartiallyFinished = value;
                this.RaisePropertyChanged(nameof(ShowPartiallyFinished));
            }
        }
        private bool showFinished;
        public bool ShowFinished
        {
            get => this.showFinished;
            set
            {
                if (this.showFinished == value)
                    return;
                this.showFinished = value;
                this.RaisePropertyChanged(nameof(ShowFinished));
            }
        }
        private bool showPermanentDocument;
        public bool ShowPermanentDocument
        {
            get => this.showPermanentDocument;
            set
            {
                if (this.showPermanentDocument == value)
                    return;
                this.showPermanentDocument = value;
                this.RaisePropertyChanged(nameof(ShowPermanentDocument));
            }
        }
        private bool showRejected;
        public bool ShowRejected
        {
            get => this.showRejected;
            set
            {
                if (this.showRejected == value)
                    return;
                this.showRejected = value;
                this.RaisePropertyChanged(nameof(ShowRejected));
            }
        }
        private bool showSentForApproval;
        public bool ShowSentForApproval
        {
            get => this.showSentForApproval;
            set
            {
                if (this.showSentForApproval == value)
                    return;
                this.showSentForApproval = value;
                this.RaisePropertyChanged(nameof(ShowSentForApproval));
            }
        }
    }
}
