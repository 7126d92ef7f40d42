// Stand-in for Mono.Android's Android.OS.Looper and Handler: the main looper is one thread of this
// host that runs posted work in order, as Android's main thread does.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.OS
{
    [Register("android/os/Looper", DoNotGenerateAcw = true)]
    public sealed class Looper : Java.Lang.Object
    {
        static readonly Lazy<Looper> Main = new Lazy<Looper>(() => new Looper());

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        Looper()
        {
            thread = new Thread(() =>
            {
                foreach (var action in queue.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static Looper MainLooper => Main.Value;

        /// <summary>
        /// Only the main looper's thread gets a looper here; on Android any thread that prepared
        /// its own looper gets that one.
        /// </summary>
        public static Looper MyLooper() => Main.IsValueCreated && Thread.CurrentThread == Main.Value.thread ? Main.Value : null;

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        internal void Post(Action action) => queue.Add(action);
    }

    [Register("android/os/Handler", DoNotGenerateAcw = true)]
    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper) { this.looper = looper; }

        public bool Post(Action action)
        {
            looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => looper.Post(action));
            return true;
        }
    }
}
