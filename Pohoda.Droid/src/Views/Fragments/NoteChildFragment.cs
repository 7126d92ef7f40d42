using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments
{
	/// <summary>
	/// Generic fragment base class with entity note.
	/// Use it if your child fragment has a note.
	/// </summary>
	public class NoteChildFragment<TEntity, TNoteViewModel, TParentViewModel, TInitParameter>
		: EntityEditableChildTabFragmentBase<TEntity, TNoteViewModel, TParentViewModel, TInitParameter>
		where TEntity : DataMemberWithGuid, new()
		where TNoteViewModel : ChildViewModelBase<TParentViewModel>
		where TParentViewModel : EntityViewModelBase<TEntity, TInitParameter>
		where TInitParameter : NavigationParentItemDetail, new()
	{
		protected override int LayoutId => Resource.Layout.fragment_note;
	}
}
