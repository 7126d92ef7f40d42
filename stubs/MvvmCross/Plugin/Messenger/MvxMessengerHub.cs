// Stands in for MvvmCross: the messenger. Delivers each published message, on the publishing
// thread, to the subscribers of its type. A subscription holds its delivery action weakly unless
// asked for a strong reference: the returned token keeps the action alive, so a subscriber that is
// gone with its token (a closed screen, once collected) gets no more messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<Type, Dictionary<Guid, Subscription>> subscriptions =
            new Dictionary<Type, Dictionary<Guid, Subscription>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak) where TMessage : MvxMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }

            var id = Guid.NewGuid();
            Action<MvxMessage> deliver = message => deliveryAction((TMessage)message);
            lock (syncRoot)
            {
                if (!subscriptions.TryGetValue(typeof(TMessage), out var ofType))
                {
                    subscriptions[typeof(TMessage)] = ofType = new Dictionary<Guid, Subscription>();
                }
                ofType[id] = new Subscription(deliver, reference);
            }
            return new MvxSubscriptionToken(id, () => Unsubscribe(typeof(TMessage), id), deliver);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            if (token != null)
            {
                Unsubscribe(typeof(TMessage), token.Id);
            }
        }

        public bool HasSubscriptionsFor<TMessage>() where TMessage : MvxMessage => Deliveries(typeof(TMessage)).Count > 0;

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            foreach (var deliver in Deliveries(message.GetType()))
            {
                deliver(message);
            }
        }

        public void Publish<TMessage>(TMessage message, bool publishAsynchronously) where TMessage : MvxMessage
            => Publish(message);

        /// <summary>The live subscribers' delivery actions; the subscriptions whose subscriber is gone are dropped.</summary>
        private List<Action<MvxMessage>> Deliveries(Type messageType)
        {
            var deliveries = new List<Action<MvxMessage>>();
            lock (syncRoot)
            {
                if (subscriptions.TryGetValue(messageType, out var ofType))
                {
                    foreach (var subscription in ofType.ToList())
                    {
                        var deliver = subscription.Value.Deliver;
                        if (deliver == null)
                        {
                            ofType.Remove(subscription.Key);
                        }
                        else
                        {
                            deliveries.Add(deliver);
                        }
                    }
                }
            }
            return deliveries;
        }

        /// <summary>A subscriber's delivery action, held strongly or weakly.</summary>
        private sealed class Subscription
        {
            private readonly Action<MvxMessage> strong;
            private readonly WeakReference<Action<MvxMessage>> weak;

            public Subscription(Action<MvxMessage> deliver, MvxReference reference)
            {
                if (reference == MvxReference.Strong)
                {
                    strong = deliver;
                }
                else
                {
                    weak = new WeakReference<Action<MvxMessage>>(deliver);
                }
            }

            /// <summary>The delivery action, or null once a weakly held one is collected.</summary>
            public Action<MvxMessage> Deliver => strong ?? (weak.TryGetTarget(out var deliver) ? deliver : null);
        }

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
