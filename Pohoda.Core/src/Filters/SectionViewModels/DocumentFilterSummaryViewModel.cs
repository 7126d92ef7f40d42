/*
 * Shows a summary row for document filters and recomputes it when filter sections change. Section
 * view models publish a recompute message; this class receives it, hands the work to the delay
 * service and then asks the agenda filter view model to recompute, cancelling the token of any run
 * still in progress. Clicking the title row recomputes at once, without the delay.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.Filters.AgendaFilterViewModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.DebouncingDelay;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public sealed class DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>
        : MvxViewModel, IFilterSectionViewModel
        where TDocumentFilterSummaryModel : DocumentFilterSummaryModel, new()
    {
        private MvxSubscriptionToken onRecomputeSummarySubscriptionToken;
        private const int RecomputeSummaryDelay = 300;
        private CancellationTokenSource recomputeSummaryCancellationTokenSource;
        private TDocumentFilterSummaryModel documentFilterSummary;
        private IDebouncingDelayService debouncingDelayService;

        public IDocumentAgendaFilterViewModel DocumentAgendaFilterViewModel { get; set; }
        public TDocumentFilterSummaryModel DocumentFilterSummary => 
            documentFilterSummary ?? (documentFilterSummary = new TDocumentFilterSummaryModel());

        /// <summary>
        /// A new command object is built on each read; TitleRowClickCommand forwards to it.
        /// </summary>
        public IMvxAsyncCommand RecomputeSummaryClickCommand => new MvxAsyncCommand(async () => await RecomputeSummary());

        public bool IsFilterVisible => true;

        public bool IsFilterEditable => true;

        public string FilterTitle { get; set; } = SharedStrings.Summary;

        public System.Windows.Input.ICommand TitleRowClickCommand => RecomputeSummaryClickCommand;

        private IDebouncingDelayService DebouncingDelayService =>
            debouncingDelayService ?? (debouncingDelayService = Mvx.IoCProvider.Resolve<IDebouncingDelayService>());

        /// <summary>
        /// Has no section model: any caller reading or writing Filter through the interface gets
        /// NotSupportedException.
        /// </summary>
        object IFilterSectionViewModel.Filter
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public DocumentFilterSummaryViewModel()
        {
            // The token is kept so that DisposeTokens can end the subscription.
            onRecomputeSummarySubscriptionToken =
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<RecomputeDocumentSummaryMessage>(RecomputeSummaryWithDebouncingDelay);
        }

        private void RecomputeSummaryWithDebouncingDelay(RecomputeDocumentSummaryMessage message)
        {
            DebouncingDelayService.DoWithDelay(RecomputeSummaryDelay, RecomputeSummary);
        }

        private async Task RecomputeSummary()
        {
            // The new source is stored before awaiting, so a later call cancels this run's token;
            // the resulting exception is swallowed below.
            var cancellationTokenSource = new CancellationTokenSource();
            recomputeSummaryCancellationTokenSource?.Cancel();
            recomputeSummaryCancellationTokenSource = cancellationTokenSource;

            try
            {
                // DocumentAgendaFilterViewModel must be assigned before the first message or
                // click, or this call throws NullReferenceException.
                await DocumentAgendaFilterViewModel.RecomputeSummary(cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                // asynchndho procesu bylo zruseno 
            }
        }
        
        /// <summary>
        /// Ends the message subscription and disposes the latest cancellation source; both fields
        /// are nulled, so a second call does nothing.
        /// </summary>
        public void DisposeTokens()
        {
            onRecomputeSummarySubscriptionToken?.Dispose();
            onRecomputeSummarySubscriptionToken = null;
            
            recomputeSummaryCancellationTokenSource?.Dispose();
            recomputeSummaryCancellationTokenSource = null;
        }
    }
}
