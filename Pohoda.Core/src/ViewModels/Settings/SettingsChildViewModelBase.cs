/*
 * Base for settings tabs that show company data taken from the parent SettingsViewModel. The
 * constructor subscribes to SessionChanged and re-raises Company when the session's Company
 * changes. A ParentDataObjectChanged from its own parent marks the data as loaded and raises every
 * property. The token is disposed in OnDisposed.
 */
using MvvmCross.Plugin.Messenger;
using System;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.DataModels;
using Pohoda.Core.Util;
using System.Runtime.CompilerServices;
using MvvmCross.ViewModels;
using Pohoda.Core.Services;

namespace Pohoda.Core.ViewModels.Settings
{
    public abstract class SettingsChildViewModelBase : ChildViewModelBase<SettingsViewModel>
    {
        protected bool IsDataLoaded;

        protected MvxSubscriptionToken onSessionChangedSubscriptionToken;

        protected SettingsChildViewModelBase()
        {
            onSessionChangedSubscriptionToken = Messenger.Subscribe<SessionChanged>(OnSessionChanged);
        }

        protected override void OnDisposed()
        {
            if (onSessionChangedSubscriptionToken != null)
            {
                onSessionChangedSubscriptionToken.Dispose();
                onSessionChangedSubscriptionToken = null;
            }

            base.OnDisposed();
        }

        private void OnSessionChanged(SessionChanged e)
        {
            if (!e.Property.Equals(nameof(App.Session.Company))) return;

            RaisePropertyChanged(nameof(Company));
        }



        /// <summary>
        /// Data change messages are ignored; refreshes come only from parent object changes and
        /// session changes.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged message)
        { }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            // Messages sent by any object other than this tab's parent are ignored.
            if (!ReferenceEquals(message.Sender, Parent)) return;

            IsDataLoaded = true;
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Both values are read through Parent on every access, so they need Parent to be set.
        /// </summary>
        public Company? Company => Parent.Company;

        public CompanyDeviceSettings DeviceSettings => Parent.DeviceSettings;
    }
}
