/*
 * Binds the generic document header child fragment to the issue slip entity, item, header and
 * parent view models, numerical series, factory and item view model, adding no behaviour.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssueSlips;

using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Android.Runtime;

[Register("pohoda.droid.views.fragments.documents.issueslips.IssueSlipHeaderChildFragment")]
public class IssueSlipHeaderChildFragment : DocumentHeaderChildFragmentBase<Core.DataModels.Documents.IssueSlip, Core.DataModels.DocumentItems.IssueSlipItem, IssueSlipHeaderChildViewModel, IssueSlipViewModel, Core.DataModels.NumericalSeries.IssueSlipNumericalSeries, Core.DataFactory.IssueSlipFactory, IssueSlipItemViewModel>
{
}
