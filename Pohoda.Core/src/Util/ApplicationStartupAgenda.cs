/*
 * Pairs a view model type with its navigation parameters, describing which screen to open at
 * startup.
 */
using System;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.Util
{
    public class ApplicationStartupAgenda
    {
        public Type ViewModelType { get; set; }

        public NavigationParentItemDetail Parameters { get; set; }
    }
}
