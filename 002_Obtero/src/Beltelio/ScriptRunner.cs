using System;
using System.Collections;
using UnityEngine;

namespace Beltelio
{
    /// <summary>
    /// Runs coroutines for code that has no MonoBehaviour of its own, on one host object kept
    /// across scenes, and turns routines into Operations.
    /// </summary>
    public static class ScriptRunner
    {
        private static Host _host;

        private static Host GetHost()
        {
            if (_host == null)
            {
                var go = new GameObject("ScriptRunner");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _host = go.AddComponent<Host>();
            }
            return _host;
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return GetHost().StartCoroutine(routine);
        }

        public static Operation Run(IEnumerator routine)
        {
            return Run(routine, CancellationToken.None);
        }

        /// <summary>
        /// A canceled token stops the routine at its next step and ends the operation Canceled.
        /// </summary>
        public static Operation Run(IEnumerator routine, CancellationToken cancellationToken)
        {
            var operation = new Operation();
            StartCoroutine(Drive(operation, routine, cancellationToken ?? CancellationToken.None));
            return operation;
        }

        public static Operation<TResult> Run<TResult>(IEnumerator routine)
        {
            var operation = new Operation<TResult>();
            StartCoroutine(Drive(operation, routine, CancellationToken.None));
            return operation;
        }

        /// <summary>
        /// Steps the routine: a Progress sets the operation's progress and waits a frame, a value
        /// the operation takes as its result is kept, and anything else (null, a coroutine, a
        /// wait) is handed to the engine to wait on. An exception ends the operation.
        /// </summary>
        private static IEnumerator Drive(Operation operation, IEnumerator routine, CancellationToken cancellationToken)
        {
            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    operation.Complete(OperationStatus.Canceled, new OperationCanceledException());
                    yield break;
                }

                object current;
                try
                {
                    if (!routine.MoveNext())
                    {
                        break;
                    }
                    current = routine.Current;
                }
                catch (OperationCanceledException e)
                {
                    operation.Complete(OperationStatus.Canceled, e);
                    yield break;
                }
                catch (Exception e)
                {
                    operation.Complete(OperationStatus.Faulted, e);
                    yield break;
                }

                var progress = current as Progress;
                if (progress != null)
                {
                    operation.Progress = progress.Value;
                    yield return null;
                    continue;
                }
                if (current != null && operation.TakeResult(current))
                {
                    continue;
                }
                yield return current;
            }
            operation.Complete(OperationStatus.Succeeded, null);
        }

        private sealed class Host : MonoBehaviour
        {
        }
    }
}
