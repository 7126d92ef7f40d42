/*
 * Email settings tab that shows a sample signature built by EmailSignatureService from the current
 * Company. It also offers a command that opens an info alert about signatures.
 */
using System;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Services;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Settings
{
    public class SettingsEmailChildViewModel : SettingsChildViewModelBase
    {
        /// <summary>
        /// Recomputed on every read. Refresh raises only Company, while the base class's raise-all
        /// after a parent change also updates this text.
        /// </summary>
        public string EmailSignatureExampleText => Mvx.IoCProvider.Resolve<EmailSignatureService>().GetEmailSignature(Company);

        public IMvxAsyncCommand EmailSignatureInfoIconCommand => new MvxAsyncCommand(async () =>
                                                                                        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Info, SharedStrings.EmailSignatureInfo)
                                                                    );

        public void Refresh()
        {
            RaisePropertyChanged(nameof(Company));
        }

    }
}
