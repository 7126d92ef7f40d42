// Stands in for MvvmCross: a subscription; disposing it unsubscribes.
using System;
using System.Threading;

namespace MvvmCross.Plugin.Messenger
{
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action unsubscribe;

        public MvxSubscriptionToken(Guid id, Action unsubscribe)
        {
            Id = id;
            this.unsubscribe = unsubscribe;
        }

        public Guid Id { get; }

        public void Dispose() => Interlocked.Exchange(ref unsubscribe, null)?.Invoke();
    }
}
