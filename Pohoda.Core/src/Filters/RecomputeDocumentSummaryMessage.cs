/*
 * Messenger message with no payload besides its sender, signalling a document summary recompute.
 */
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Filters
{
    public class RecomputeDocumentSummaryMessage : MvxMessage
    {
        public RecomputeDocumentSummaryMessage(object sender)
            : base(sender)
        {
        }
    }
}
