/*
 * MvvmCross messenger message that carries the view-model type now active in the main menu.
 */
using System;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Messenger
{
    public class MainMenuActiveItemChanged : MvxMessage
    {
        public Type ViewModelType { get; set; }

        public MainMenuActiveItemChanged(Type viewModelType, object sender) : base(sender)
        {
            ViewModelType = viewModelType;
        }
    }
}
