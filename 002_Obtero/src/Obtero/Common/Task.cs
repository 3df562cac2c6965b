/*
 * Runs a queue of asynchronous steps one at a time. Each step gets the shared Callbacks and the
 * last result, and must report Metadata through one of them. The report stores the result and
 * fires onSuccess or onError. Then, depending on finishCondition, it either starts the next step
 * or clears the queue and fires onFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using UnityEngine;

namespace Obtero.Common {
    public class Task<T> {
        /// <summary>
        /// A step that never calls either callback stalls the chain; each call advances it.
        /// </summary>
        public delegate void OnStartTaskDelegate(Callbacks callbacks,T lastResult);
        public sealed class Callbacks {
            public OnFinishTaskCallback onFinish { get; internal set; }
            public OnFinishTaskCallbackWithLastResult onFinishWithLastResult { get; internal set; }
        }

        public delegate void OnFinishTaskCallback(Metadata meta);
        public delegate void OnFinishTaskCallbackWithLastResult(Metadata meta, T p);

        private Queue<OnStartTaskDelegate> tasks;
        
        /// <summary>
        /// ERROR stops at the first failure, SUCCESS stops at the first success, and any other value
        /// runs every step.
        /// </summary>
        public FinishCondition finishCondition = FinishCondition.ERROR;
        public T LastResult { get; private set; }
        public Metadata LastMetadata { get; private set; }
        
        // Callbacks
        private Callbacks callbacks;
        private Action onSuccess;
        private Action onError;
        private Action onFinish;

        public Task() {
            tasks = new Queue<OnStartTaskDelegate>();
            // One Callbacks object serves every step, and its members bind to the two Callback
            // overloads.
            callbacks = new Callbacks() {
                onFinish = Callback,
                onFinishWithLastResult = Callback
            };
        }

        public Task<T> Add(OnStartTaskDelegate working) {
            tasks.Enqueue(working);
            return this;
        }

        public Task<T> OnSuccess(Action f) {
            onSuccess = f;
            return this;
        }

        public Task<T> OnError(Action f) {
            onError = f;
            return this;
        }

        public Task<T> OnFinish(Action f) {
            onFinish = f;
            return this;
        }

        /// <summary>
        /// Keeps the registered handlers and finishCondition, so the same object can be refilled
        /// and started again.
        /// </summary>
        public void Clear() {
            LastResult = default(T);
            LastMetadata = null;
            tasks.Clear();
        }

        public void Start() {
            Do();
        }

        /// <summary>
        /// Do then finds the queue empty and fires onFinish at once.
        /// </summary>
        public void Stop() {
            tasks.Clear();
            Do();
        }

        private void Do() {
            if (0 < tasks.Count) {
                OnStartTaskDelegate d = tasks.Dequeue();
                d(callbacks, LastResult);
            } else if (onFinish != null) {
                // 完了
                onFinish();
            }
        }

        /// <summary>
        /// Only the callback with a result updates LastResult; the plain one keeps the previous
        /// value for the next step.
        /// </summary>
        private void Callback(Metadata metadata, T p) {
            LastResult = p;
            Callback(metadata);
        }

        private void Callback(Metadata metadata) {
            LastMetadata = metadata;

            // metadata must be non-null, since isSuccess is read here.
            if (metadata.isSuccess) {
                if (onSuccess != null) {
                    onSuccess();
                }
            } else {
                if (onError != null) {
                    onError();
                }
            }
            
            if (IsNext(metadata)) {
                Do();
            } else {
                tasks.Clear();
                if (onFinish != null) {
                    onFinish();
                }
            }
        }

        /// <summary>
        /// With ERROR, a success continues and a failure stops; with SUCCESS it is the reverse.
        /// </summary>
        private bool IsNext(Metadata metadata) {
            if (finishCondition == FinishCondition.SUCCESS) {
                return !metadata.isSuccess;
            } else if (finishCondition == FinishCondition.ERROR) {
                return metadata.isSuccess;
            }
            return true;
        }
    }
}
