/*
 * Concrete customer-report view model that adds nothing to its shared base.
 */
namespace Pohoda.Core.ViewModels.About
{
    public class SendCustomerReportLoginViewModel : SendCustomerReportViewModelBase
    {
    }
}
