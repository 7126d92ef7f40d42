// Stands in for MvvmCross: publish/subscribe of messages between loosely joined parts.
using System;

namespace MvvmCross.Plugin.Messenger
{
    public interface IMvxMessenger
    {
        /// <summary>Delivers each message of the type on the publishing thread; weakly held by default (see <see cref="MvxReference"/>).</summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;

        bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;

        /// <summary>Delivery is synchronous either way here: every subscriber has run when Publish returns.</summary>
        void Publish<TMessage>(TMessage message, bool publishAsynchronously) where TMessage : MvxMessage;
    }
}
