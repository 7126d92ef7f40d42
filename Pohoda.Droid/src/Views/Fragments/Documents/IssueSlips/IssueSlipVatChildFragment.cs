/*
 * Declares the issue slip VAT tab, with all of its work done by DocumentVatChildFragmentBase typed
 * to issue slips, their items, numerical series and factory.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssueSlips;

using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Android.Runtime;

/// <summary>
/// Android uses this Java name to recreate the fragment.
/// </summary>
[Register("pohoda.droid.views.fragments.documents.issueslips.IssueSlipVatChildFragment")]
public class IssueSlipVatChildFragment : DocumentVatChildFragmentBase<Core.DataModels.Documents.IssueSlip, Core.DataModels.DocumentItems.IssueSlipItem, IssueSlipVatChildViewModel, IssueSlipViewModel, Core.DataModels.NumericalSeries.IssueSlipNumericalSeries, Core.DataFactory.IssueSlipFactory, IssueSlipItemViewModel>
{
}
