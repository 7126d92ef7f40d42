/*
 * Base for the child view models of a hardware settings screen. It exposes the parent's device
 * settings and company, records when the parent's data object has arrived, and listens for session
 * changes. SubscribeMessageHandlers adds the SessionChanged subscription, and
 * UnsubscribeMessageHandlers disposes it and clears its token. HandleParentChange sets
 * IsDataLoaded and refreshes all bindings, and derived classes check that flag before they rely on
 * the settings.
 */
using System;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using MvvmCross.ViewModels;

namespace Pohoda.Core.ViewModels.Hardware
{
    /// <summary>
    /// Base class for 'Hardware' screen 
    /// </summary>
    public abstract class HardwareChildViewModelBase : ChildViewModelBase<HardwareViewModel>
    {
        #region Private Fields

        #region Subscription Tokens

        /// <summary>
        /// Null means not subscribed; the token is what allows the subscription to be disposed.
        /// </summary>
        private MvxSubscriptionToken onSessionChangedSubscriptionToken;
        #endregion

        #endregion

        #region Protected Fields

        /// <summary>
        /// Becomes true only in HandleParentChange, once this view model's own parent has sent its
        /// data object.
        /// </summary>
        protected bool IsDataLoaded;

        #endregion

        #region Public Properties

        /// <summary>
        /// Data view model, read only property to the database representation for easy work with visualized data
        /// </summary>
        public CompanyDeviceSettings DeviceSettings => Parent.Data;


        /// <summary>
        /// View model holding the universal data access members
        /// </summary>
        public Company Company => Parent.Company;


        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            // Subscribes only when no token is held, so repeated calls never register a second
            // handler.
            onSessionChangedSubscriptionToken ??=
                Messenger.Subscribe<SessionChanged>(OnSessionChanged);
        }

        protected override void UnsubscribeMessageHandlers()
        {
            onSessionChangedSubscriptionToken?.Dispose();
            // Clearing the token lets a later SubscribeMessageHandlers subscribe again instead of
            // keeping a disposed token.
            onSessionChangedSubscriptionToken = null;

            base.UnsubscribeMessageHandlers();
        }

        private void OnSessionChanged(SessionChanged message)
        {
            // Only a change of the session's Company re-raises Company; any other session property
            // is ignored.
            if (message.Property.Equals(nameof(Company)))
            {
                RaisePropertyChanged(nameof(Company));
            }
        }
        #endregion

        #region Public Methods

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            // The messenger delivers to every subscriber, so messages sent by any other parent are
            // ignored here.
            if (!ReferenceEquals(message.Sender, Parent))
            {
                return;
            }

            IsDataLoaded = true;

            RaiseAllPropertiesChanged();
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
        }
        #endregion


    }
}
