using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Beltelio
{
    /// <summary>
    /// State of an Operation. Running until the routine behind it ends; a routine that throws
    /// OperationCanceledException, or whose token is canceled, ends Canceled rather than Faulted.
    /// </summary>
    public enum OperationStatus
    {
        Running,
        Succeeded,
        Faulted,
        Canceled,
    }

    /// <summary>
    /// The outcome of a routine run by ScriptRunner.Run: progress while it runs, then its status
    /// and exception. Completion callbacks run in the order they were added; one added after
    /// completion runs at once.
    /// </summary>
    public class Operation
    {
        private List<Action> _onCompleted;

        public OperationStatus Status { get; private set; }

        public bool IsCompleted { get { return Status != OperationStatus.Running; } }

        public bool Success { get { return Status == OperationStatus.Succeeded; } }

        public Exception Exception { get; private set; }

        /// <summary>Between 0 and 1; 1 once completed.</summary>
        public float Progress { get; internal set; }

        public Operation OnCompleted(Action<Operation> onCompleted)
        {
            AddCompletion(() => onCompleted(this));
            return this;
        }

        /// <summary>
        /// The returned operation completes like this one, after the continuation has run; it is
        /// faulted with the continuation's exception if that throws.
        /// </summary>
        public Operation ContinueWith(Action<Operation> continuation)
        {
            var next = new Operation();
            AddCompletion(() => next.CompleteAfter(this, () => continuation(this)));
            return next;
        }

        /// <summary>A coroutine that ends when this operation completes.</summary>
        public Coroutine AsCoroutine()
        {
            return ScriptRunner.StartCoroutine(WaitForCompletion());
        }

        private IEnumerator WaitForCompletion()
        {
            while (!IsCompleted)
            {
                yield return null;
            }
        }

        protected void AddCompletion(Action callback)
        {
            if (IsCompleted)
            {
                callback();
                return;
            }
            if (_onCompleted == null)
            {
                _onCompleted = new List<Action>();
            }
            _onCompleted.Add(callback);
        }

        /// <summary>Whether a value the routine yields is this operation's result.</summary>
        internal virtual bool TakeResult(object value)
        {
            return false;
        }

        internal void Complete(OperationStatus status, Exception exception)
        {
            if (IsCompleted)
            {
                return;
            }
            Exception = exception;
            if (status == OperationStatus.Succeeded)
            {
                Progress = 1f;
            }
            Status = status;
            var callbacks = _onCompleted;
            _onCompleted = null;
            if (callbacks == null)
            {
                return;
            }
            foreach (var callback in callbacks)
            {
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Runs the continuation, then takes the status of the operation before it.</summary>
        protected void CompleteAfter(Operation before, Action continuation)
        {
            try
            {
                continuation();
            }
            catch (Exception e)
            {
                Complete(OperationStatus.Faulted, e);
                return;
            }
            Progress = before.Progress;
            Complete(before.Status, before.Exception);
        }
    }

    /// <summary>
    /// An Operation whose routine yields its result: the last value of type TResult it yields.
    /// </summary>
    public class Operation<TResult> : Operation
    {
        public TResult Result { get; private set; }

        public Operation<TResult> OnCompleted(Action<Operation<TResult>> onCompleted)
        {
            AddCompletion(() => onCompleted(this));
            return this;
        }

        /// <summary>
        /// The returned operation carries this one's result and completes like it, after the
        /// continuation has run.
        /// </summary>
        public Operation<TResult> ContinueWith(Action<Operation<TResult>> continuation)
        {
            var next = new Operation<TResult>();
            AddCompletion(() =>
            {
                next.Result = Result;
                next.CompleteAfter(this, () => continuation(this));
            });
            return next;
        }

        internal override bool TakeResult(object value)
        {
            if (value is TResult)
            {
                Result = (TResult)value;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Yielded by a routine run through ScriptRunner.Run to report how far it has got (0 to 1);
    /// the routine resumes on the next frame.
    /// </summary>
    public class Progress
    {
        public Progress(float value)
        {
            Value = value;
        }

        public float Value { get; private set; }
    }
}
