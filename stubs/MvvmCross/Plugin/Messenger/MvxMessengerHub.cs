// Stands in for MvvmCross: the messenger. Delivers each published message, on the publishing
// thread, to the subscribers of its type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<Type, Dictionary<Guid, Action<MvxMessage>>> subscriptions =
            new Dictionary<Type, Dictionary<Guid, Action<MvxMessage>>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }

            var id = Guid.NewGuid();
            lock (syncRoot)
            {
                if (!subscriptions.TryGetValue(typeof(TMessage), out var ofType))
                {
                    subscriptions[typeof(TMessage)] = ofType = new Dictionary<Guid, Action<MvxMessage>>();
                }
                ofType[id] = message => deliveryAction((TMessage)message);
            }
            return new MvxSubscriptionToken(id, () => Unsubscribe(typeof(TMessage), id));
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            if (token != null)
            {
                Unsubscribe(typeof(TMessage), token.Id);
            }
        }

        public bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage
        {
            lock (syncRoot)
            {
                return subscriptions.TryGetValue(typeof(TMessage), out var ofType) && ofType.Count > 0;
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            List<Action<MvxMessage>> deliveries;
            lock (syncRoot)
            {
                deliveries = subscriptions.TryGetValue(message.GetType(), out var ofType)
                    ? ofType.Values.ToList()
                    : new List<Action<MvxMessage>>();
            }

            foreach (var deliver in deliveries)
            {
                deliver(message);
            }
        }

        public void Publish<TMessage>(TMessage message, bool publishAsynchronously) where TMessage : MvxMessage
            => Publish(message);

        private void Unsubscribe(Type messageType, Guid id)
        {
            lock (syncRoot)
            {
                if (subscriptions.TryGetValue(messageType, out var ofType))
                {
                    ofType.Remove(id);
                }
            }
        }
    }
}
