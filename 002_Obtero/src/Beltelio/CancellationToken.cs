/*
 * Signals cancellation once and runs registered callbacks. Cancel sets IsCancellationRequested and
 * drains the callback stack. Register stores a callback, or runs it right away if cancellation has
 * already happened. The shared None token can never be canceled and ignores registrations.
 */
using System;
using System.Collections.Generic;

namespace Beltelio
{
    public class CancellationToken
    {
        public static readonly CancellationToken None = new CancellationToken();

        private Stack<Action> callbacks;

        public CancellationToken()
        {
        }

        public bool IsCancellationRequested
        {
            get;
            private set;
        }

        /// <exception cref="OperationCanceledException"></exception>
        public void ThrowIfCancellationRequested()
        {
            if (IsCancellationRequested) {
                throw new OperationCanceledException();
            }
        }

        public void Cancel() {
            if (IsCancellationRequested) {
                return;
            }

            if (this == None) {
                return;
            }

            this.IsCancellationRequested = true;
            // invoke callback
            while (callbacks != null && callbacks.Count > 0) {
                var item = callbacks.Pop();
                item();
            }
            callbacks = null;
        }

        public void Register(Action callback) {
            if (this == None) {
                return;
            }

            if (callback == null) {
                throw new ArgumentNullException("callback");
            }

            if (IsCancellationRequested) {
                callback();
                return;
            }

            if (callbacks == null) {
                callbacks = new Stack<Action>();
            }
            callbacks.Push(callback);
        }
    }
}
