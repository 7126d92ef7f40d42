/*
 * Lets any cleanup action run at the end of a using block by wrapping it as IDisposable.
 */
using System;

namespace Pohoda.Core.Util
{
    public class UsingBlockExecutionHandler : IDisposable
    {
        /// <summary>
        /// Shared no-op handler for callers that need a disposable but have nothing to undo.
        /// </summary>
        public static readonly UsingBlockExecutionHandler Empty = new UsingBlockExecutionHandler(() => { });

        private Action disposeAction;

        public UsingBlockExecutionHandler(Action disposeAction)
        {
            this.disposeAction = disposeAction;
        }

        public void Dispose()
        {
            // Runs on every Dispose call, so disposing twice runs the action twice; a null action
            // does nothing.
            this.disposeAction?.Invoke();
        }
    }
}
