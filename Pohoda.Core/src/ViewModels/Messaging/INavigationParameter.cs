/*
 * A navigation payload that carries a parent Guid and a flag requesting data restore.
 */
using System;

namespace Pohoda.Core.ViewModels.Messaging
{
    public interface INavigationParameter
    {
        bool IsDataRestoreRequested { get; set; }

        Guid ParentGuid { get; set; }
    }
}
