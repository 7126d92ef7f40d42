/*
 * Tracks one progress item on a view model by its Id. Show enqueues a new item and remembers its
 * Id, UpdateMessage changes its text, and Hide or Dispose clear it and forget the Id. A using
 * block therefore removes the progress even when an exception escapes. Only the item from the
 * latest Show is tracked.
 */
using System;

namespace Pohoda.Core.Helpers
{
    // tato trida je iba pro zobrazovani a schovavani progressu a prejmenovaní jeho zpravy
    // Pouziti
    //          using (var progress = new ViewModelProgressIndicatorHandler(this))
    //          {
    //              progress.Show("messageS");
    //              await Task.Delay(10000);
    //              progress.UpdateMessage("ahoooooooooooo");
    //              await Task.Delay(5000);
    //          }
    public class ViewModelProgressIndicatorHandler : IDisposable
    {
        readonly ViewModels.IViewModel viewModel;
        Guid? progressItemId;

        public ViewModelProgressIndicatorHandler(ViewModels.IViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public void Show(string message)
        {
            var progressItem = ViewModels.ProgressItem.Create(message);
            progressItemId = progressItem.Id;
            viewModel.EnqueueProgressItem(progressItem);
        }

        public void UpdateMessage(string message)
        {
            // Calling this before Show, or after Hide or Dispose, throws ArgumentNullException.
            if (!progressItemId.HasValue)
            {
                throw new ArgumentNullException(nameof(progressItemId));
            }
            viewModel.UpdateProgressItemText(progressItemId.Value, message);
        }

        public void Hide()
        {
            // With no tracked item this does nothing, so a Dispose after Hide clears nothing
            // twice.
            if (progressItemId.HasValue)
            {
                viewModel.ClearProgressItem(progressItemId.Value);
                progressItemId = null;
            }
        }

        public void Dispose()
        {
            if (progressItemId.HasValue)
            {
                viewModel.ClearProgressItem(progressItemId.Value);
                progressItemId = null;
            }
        }
    }
}
