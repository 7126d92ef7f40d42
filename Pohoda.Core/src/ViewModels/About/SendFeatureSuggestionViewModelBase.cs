/*
 * Configures the feedback form for feature suggestions. Its progress message, headline and caption
 * come from resource strings, and the database switch is hidden. The default email subject reuses
 * the same resource text as the caption.
 */
namespace Pohoda.Core.ViewModels.About
{
    public abstract class SendFeatureSuggestionViewModelBase : SendFeedbackViewModelBase
    {
        protected override string ProgressMessage => SharedStrings.SendingFeatureSuggestion;

        public override string PageHeadline => SharedStrings.UseFormToSendFeatureSuggestionToCustomerSupport;

        public override string PageCaption => SharedStrings.SuggestionForApplicationOfMpohoda;

        public override bool IsSendIncludingDatabaseSwitchVisible => false;

        public override string EmailSubjectDefault => SharedStrings.SuggestionForApplicationOfMpohoda;
    }
}
