// Stands in for MvvmCross: a subscription; disposing it unsubscribes. It keeps its dependent objects
// (a weak subscription's delivery action) alive as long as it is itself alive.
using System;
using System.Threading;

namespace MvvmCross.Plugin.Messenger
{
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action unsubscribe;
        private readonly object[] dependentObjects;

        public MvxSubscriptionToken(Guid id, Action unsubscribe, params object[] dependentObjects)
        {
            Id = id;
            this.unsubscribe = unsubscribe;
            this.dependentObjects = dependentObjects;
        }

        public Guid Id { get; }

        public void Dispose() => Interlocked.Exchange(ref unsubscribe, null)?.Invoke();
    }
}
