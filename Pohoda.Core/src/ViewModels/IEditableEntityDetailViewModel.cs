/*
 * Combines the editing, busy, progress and after-appearance contracts for an entity detail screen.
 * It adds an entity id, change and edit-mode flags and errors keyed by string. It also has
 * callbacks for error notification and tab activation by index, a main FAB command, a concept
 * flag, and async and sync reload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;

namespace Pohoda.Core.ViewModels
{
    public interface IEditableEntityDetailViewModel
        : IEditableDetailViewModel, IViewModel, IBusyActionSupportViewModel, IProgressIndicatorViewModel, IAfterViewAppearedRegistrar
    {
        Action NotifyErrorAction { get; set; }

        Action<int> ActivateTabAction { get; set; }

        Dictionary<string, string> Errors { get; set; }

        bool WasChanged { get; set; }

        bool IsInEditMode { get; set; }

        Guid EntityId { get; }

        ICommand MainFabCommand { get; }

        bool IsConcept { get; }

        Task ReloadAsync();

        void Reload();
    }
}
