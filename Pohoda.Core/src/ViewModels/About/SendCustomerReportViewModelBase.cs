/*
 * Configures the feedback form for customer-support reports. Its progress message, headline,
 * caption and default email subject come from resource strings, and the switch for sending the
 * database is shown.
 */
namespace Pohoda.Core.ViewModels.About
{
    public abstract class SendCustomerReportViewModelBase : SendFeedbackViewModelBase
    {
        protected override string ProgressMessage => SharedStrings.SendingToServiceBox;

        public override string PageHeadline => SharedStrings.UseFormToSendQuestionToCustomerSupport;

        public override string PageCaption => SharedStrings.CustomerSupportCaption;

        public override bool IsSendIncludingDatabaseSwitchVisible => true;

        public override string EmailSubjectDefault => SharedStrings.ReportFormPohodaCustomerSupport;
    }
}
