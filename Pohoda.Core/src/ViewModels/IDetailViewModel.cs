/*
 * Contract for an entity detail screen: edit and change state, a field-error dictionary, callbacks
 * for errors and tab switching, a main action command, and synchronous or async reload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.ViewModels
{
    public interface IDetailViewModel : IViewModel
    {
        Action NotifyErrorAction { get; set; }

        Action<int> ActivateTabAction { get; set; }

        Dictionary<string, string> Errors { get; set; }

        bool WasChanged { get; set; }

        bool IsInEditMode { get; set; }

        Guid EntityId { get; }
        System.Windows.Input.ICommand MainFabCommand { get; }

        bool IsConcept { get; }

        Task ReloadAsync();

        void Reload();
    }
}
