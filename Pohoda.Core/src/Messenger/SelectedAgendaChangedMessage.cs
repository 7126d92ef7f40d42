/*
 * Messenger message carrying a view model Type, set once in the constructor and read-only
 * afterwards.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace Pohoda.Core.Messenger
{
    public class SelectedAgendaChangedMessage : MvxMessage
    {
        public Type ViewModelType { get; }

        public SelectedAgendaChangedMessage(object sender, Type viewModelType) : base(sender)
        {
            ViewModelType = viewModelType;
        }
    }
}
