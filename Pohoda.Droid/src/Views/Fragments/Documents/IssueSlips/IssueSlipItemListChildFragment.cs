/*
 * Binds the generic document item list fragment to the issue slip types; the item list child view
 * model comes first in this base's type arguments, and the class adds no code.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssueSlips;

using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issueslips.IssueSlipItemListChildFragment")]
public class IssueSlipItemListChildFragment : DocumentItemListFragment<IssueSlipItemListChildViewModel, Core.DataModels.Documents.IssueSlip, Core.DataModels.DocumentItems.IssueSlipItem, IssueSlipViewModel,Core.DataModels.NumericalSeries.IssueSlipNumericalSeries, Core.DataFactory.IssueSlipFactory, IssueSlipItemViewModel>
{
}
