/*
 * Binds the generic document detail child fragment to the issue slip types: entity, item, detail
 * and parent view models, numerical series, factory and item view model, with no code of its own.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssueSlips;

using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issueslips.IssueSlipDetailChildFragment")]
public class IssueSlipDetailChildFragment : DocumentDetailChildFragment<Core.DataModels.Documents.IssueSlip, Core.DataModels.DocumentItems.IssueSlipItem, IssueSlipDetailChildViewModel, IssueSlipViewModel, Core.DataModels.NumericalSeries.IssueSlipNumericalSeries, Core.DataFactory.IssueSlipFactory, IssueSlipItemViewModel>
{
}
