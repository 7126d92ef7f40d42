/*
 * Base view model for a feedback form that sends a message to ServiceBox and closes with a
 * CommonOperationResult. Subclasses supply the texts and say whether the database switch is
 * visible. On preparation, the fields are prefilled from the session when an auth cookie exists.
 * The send command checks the required fields and the email address, filling Errors keyed by
 * property name. If any error is found, it publishes Errors and calls NotifyErrorAction; otherwise
 * it sends the data under a progress indicator. After a successful send it closes with Ok. After a
 * failure it shows an alert and stays open.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Providers;
using Pohoda.Core.Providers.Enums;
using Pohoda.Core.ServiceBox;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Services.Interfaces;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.About
{
    public abstract class SendFeedbackViewModelBase: ViewModelBase<NavigationParentItemDetail>,
        IMvxViewModelResult<CommonOperationResult>
    {
        /// <summary>
        /// Service references resolved lazily from the IoC container on first use and cached here.
        /// </summary>
        private VelsaraUrlProvider velsaraUrlProvider;
        private IBrowserService browserService;
        /// <summary>
        /// Cached after the first lookup by ProcessingContractUrl.
        /// </summary>
        private string processingContractUrl;

        private string companyName;
        private string userName;
        private string userEmail;
        private string userId;
        private string emailSubject;
        private string emailMessage;

        private bool sendIncludingDatabase;

        /// <summary>
        /// Text shown in the progress indicator while the data is being sent.
        /// </summary>
        protected abstract string ProgressMessage { get; }

        public abstract string PageHeadline { get; }
        public abstract string PageCaption { get; }

        public abstract string EmailSubjectDefault { get; }
        public abstract bool IsSendIncludingDatabaseSwitchVisible { get; }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// Invoked after validation errors are published, so the view can react, for example by
        /// showing them.
        /// </summary>
        public Action NotifyErrorAction { get; set; }

        public VelsaraUrlProvider VelsaraUrlProvider =>
            this.velsaraUrlProvider ?? (this.velsaraUrlProvider = Mvx.IoCProvider.Resolve<VelsaraUrlProvider>());

        public IBrowserService BrowserService
        {
            get
            {
                return this.browserService ??
                       (this.browserService = Mvx.IoCProvider.Resolve<IBrowserService>());
            }
        }

        /// <summary>
        /// The URL provider is asked only once; the result is reused for every later browser open.
        /// </summary>
        public string ProcessingContractUrl => this.processingContractUrl ?? 
                                               (this.processingContractUrl = this.VelsaraUrlProvider.GetVelsaraUrl(VelsaraUrlTypeEnum.ProcessingContract));

        public string CompanyName
        {
            get => this.companyName;
            set
            {
                // The equality check avoids raising PropertyChanged when the value has not
                // changed; the other field setters follow the same pattern.
                if (this.companyName == value)
                {
                    return;
                }

                this.companyName = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// SendButtonCommand checks these required fields by hand; UserId is neither required nor
        /// checked.
        /// </summary>
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                if (this.userName == value)
                {
                    return;
                }

                this.userName = value;
                this.RaisePropertyChanged();
            }
        }

        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string UserEmail
        {
            get
            {
                return this.userEmail;
            }
            set
            {
                if (this.userEmail == value)
                {
                    return;
                }

                this.userEmail = value;
                this.RaisePropertyChanged();
            }
        }

        public string UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                if (this.userId == value)
                {
                    return;
                }

                this.userId = value;
                this.RaisePropertyChanged();
            }
        }

        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string EmailSubject
        {
            get
            {
                return this.emailSubject;
            }
            set
            {
                if (this.emailSubject == value)
                {
                    return;
                }

                this.emailSubject = value;
                this.RaisePropertyChanged();
            }
        }

        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string EmailMessage
        {
            get
            {
                return this.emailMessage;
            }
            set
            {
                if (this.emailMessage == value)
                {
                    return;
                }

                this.emailMessage = value;
                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The database switch is editable only while the session holds user info.
        /// </summary>
        public bool IsSendIncludingDatabaseSwitchEditable => App.Session.UserInfo != null;

        public bool SendIncludingDatabase
        {
            get
            {
                return this.sendIncludingDatabase;
            }
            set
            {
                if (this.sendIncludingDatabase == value)
                {
                    return;
                }

                this.sendIncludingDatabase = value;
                this.RaisePropertyChanged();
                // SendIncludingDatabaseText is derived from this flag, so its binding must be
                // refreshed too.
                this.RaisePropertyChanged(() => this.SendIncludingDatabaseText);
            }
        }

        public string SendIncludingDatabaseText => this.SendIncludingDatabase ? SharedStrings.SendIncludingDatabase : SharedStrings.SendWithoutDatabase;

        /// <summary>
        /// Built on first read of Errors and then mutated in place, with one message per property
        /// name.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> errors;
        public System.Collections.Generic.Dictionary<string, string> Errors
        {
            get
            {
                return this.errors ??
                       (this.errors = new System.Collections.Generic.Dictionary<string, string>());
            }
            set
            {
                if (this.errors == value)
                {
                    return;
                }

                this.errors = value;
                this.RaisePropertyChanged();
            }
        }

        protected override void PrepareWithoutNavigationParameters()
        {
            base.PrepareWithoutNavigationParameters();

            // Waits synchronously for the stored user info. The fields are prefilled only when an
            // auth cookie exists; otherwise they stay empty for manual entry.
            if (SettingsProvider.GlobalSettings.GetCurrentUserInfo().Result.AuthInfo.AuthCookie != null)
            {
                this.CompanyName = App.Session.Company.CompanyName;
                this.UserName = App.Session.UserInfo.FullName;
                this.UserEmail = App.Session.UserAuthInfo.Login;
                this.UserId = App.Session.Company.PhCustomerId;
                this.EmailSubject = this.EmailSubjectDefault;

                this.SendIncludingDatabase = false;
                // When the flag is already false, the setter returns early without notifying, so
                // the text is raised here explicitly to make sure the view shows it.
                this.RaisePropertyChanged(() => this.SendIncludingDatabaseText);
            }
        }

        /// <summary>
        /// Opens the processing contract page in the browser; a new command instance is created on
        /// each read.
        /// </summary>
        public ICommand ConsentToSendCommand => new MvxCommand(async () => await this.BrowserService.TryOpenBrowser(this.ProcessingContractUrl));

        public ICommand SendButtonCommand => new MvxCommand(async() =>
        {
            // Errors from the previous attempt are cleared so only current problems are reported.
            this.Errors.Clear();

            if (this.UserName.IsNullOrEmpty())
            {
                this.Errors.Add(nameof(this.UserName), string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.BPName));
            }

            if (this.EmailSubject.IsNullOrEmpty())
            {
                this.Errors.Add(nameof(this.EmailSubject), string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.Subject));
            }

            if (this.EmailMessage.IsNullOrEmpty())
            {
                this.Errors.Add(nameof(this.EmailMessage), string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.Message));
            }

            // The email is checked last, and its messages go under the UserEmail key.
            this.ValidateUserEmail(this.UserEmail);

            if (this.Errors.Any())
            {
                // Errors was changed in place and its setter never ran, so the binding is notified
                // explicitly.
                await this.RaisePropertyChanged(() => this.Errors);
                this.NotifyErrorAction?.Invoke();
            }
            else
            {
                await this.SendDataToServiceBox();
            }
        });

        /// <summary>
        /// Sends the form contents, with the database attached when the switch is on, and closes
        /// the view with Ok on success.
        /// </summary>
        private async Task SendDataToServiceBox()
        {
            var data = new ServiceBoxDataContainer
            {
                Company = this.CompanyName,
                Name = this.UserName,
                Email = this.UserEmail,
                UserId = this.UserId,
                Subject = this.EmailSubject,
                Message = this.EmailMessage
            };

            // The progress indicator is dismissed when the using block ends, whether the send
            // succeeds or fails.
            using (this.DoWithProgressIndicator(this.ProgressMessage))
            {
                try
                {
                    var serviceboxService = new ServiceBoxService(data, this.SendIncludingDatabase);
                    await serviceboxService.SendData();
                }
                catch (Exception ex)
                {
                    Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(ex, "SendFeedbackViewModelBase.SendDataToServiceBox()"));
                    await this.UserInteractionService.ShowAlertDialogAsync(SharedStrings.ErrorService, SharedStrings.FailedToSendMessageToServiceBox);
                    // After a failure the view stays open so the user can retry.
                    return;
                }

                // The close runs inside the using block, so the indicator stays up until
                // navigation finishes.
                await this.NavigationService.Close(this, CommonOperationResult.Ok());
            }
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // The close completion source is handled before the base teardown runs.
            this.CancelCloseCompletionSourceWhenViewDestroyed(viewFinishing);
            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Checks that the address is present and that the email validation service accepts it.
        /// Both checks write to the same UserEmail key.
        /// </summary>
        private void ValidateUserEmail(string email)
        {
            if (email.IsNullOrEmpty())
            {
                this.Errors.Add(nameof(this.UserEmail), string.Format(SharedStrings.FieldRequiredValidation, SharedStrings.BPEmail));
            }
            if (!Mvx.IoCProvider.Resolve<IEmailValidationService>().IsEmailListValid(email))
            {
                this.Errors.Add(nameof(this.UserEmail), string.Format(SharedStrings.ValidationInvalidEmail, SharedStrings.BPEmail));
            }
        }
    }
}
