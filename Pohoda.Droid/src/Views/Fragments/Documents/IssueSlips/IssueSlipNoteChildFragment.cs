/*
 * Declares the issue slip note tab, with all of its behaviour taken from NoteChildFragment typed
 * to issue slips.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssueSlips;

using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Android.Runtime;

/// <summary>
/// Android uses this Java class name to recreate the fragment.
/// </summary>
[Register("pohoda.droid.views.fragments.documents.issueslips.IssueSlipNoteChildFragment")]
public class IssueSlipNoteChildFragment : NoteChildFragment<Core.DataModels.Documents.IssueSlip, IssueSlipNoteChildViewModel, IssueSlipViewModel, Core.ViewModels.Messaging.NavigationParentItemDetail>
{
}
