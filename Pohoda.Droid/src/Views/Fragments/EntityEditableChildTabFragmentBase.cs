/*
 * Adds no members of its own. It narrows the editable child-tab fragment base: the detail view
 * model must be an EntityViewModelBase over TEntity, the entity must be a DataMemberWithGuid with
 * a parameterless constructor, and the init parameter must derive from NavigationParentItemDetail.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Android.Views;
using Pohoda.Core.ViewModels.BusinessPartners;
using Android.OS;
using Pohoda.Droid.Helpers;
using AndroidX.RecyclerView.Widget;
using Pohoda.Droid.Widgets;
using Pohoda.Core.Util;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Pohoda.Core.ViewModels.Messaging;
using Android.Graphics;
using Pohoda.Core.View;
using Pohoda.Core;
using Pohoda.Core.Services;

namespace Pohoda.Droid.Views.Fragments
{
    /// <summary>
    /// Subclasses still supply everything the base class requires. This type only tightens the
    /// constraints.
    /// </summary>
    public abstract class EntityEditableChildTabFragmentBase<TEntity, TChildViewModel, TDetailViewModel, TInitParameter> : EditableChildTabFragmentBase<TEntity, TChildViewModel, TDetailViewModel, TInitParameter>
        where TEntity: DataMemberWithGuid, new()
        where TChildViewModel : ChildViewModelBase<TDetailViewModel>
        where TDetailViewModel: EntityViewModelBase<TEntity, TInitParameter>
        where TInitParameter : NavigationParentItemDetail, new()
    {
    }
}
