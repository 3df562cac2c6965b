/*
 * Runs batches of coroutines under a process-wide cap on how many run at once, and provides named
 * locks for coroutines. _Workers counts free slots shared by every RunAll call; each started
 * routine takes a slot and gives it back when it ends. When parallel mode is disabled, RunAll
 * starts the routines one after another instead of overlapping them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

namespace Beltelio.Collections {
    public static class Parallel {
        static int _Workers;
        static int _ParallelDegree;
        static HashSet<string> _Locks;

        /// <summary>
        /// The setter adds the change to _Workers, so starting from 0 this also fills the free
        /// slots: 4 processors give a degree of 8 and 8 free slots. Parallel mode is off on
        /// single-processor devices.
        /// </summary>
        static Parallel() {
            ParallelDegree = SystemInfo.processorCount*2;
            IsEnabled = SystemInfo.processorCount > 1;
        }

        /// <summary>
        /// 並列処理数を取得または設定する。
        /// </summary>
        /// <value>並列処理数。</value>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        /// 0 以下の値を代入しようとした場合にスローされます。
        public static int ParallelDegree {
            get { return _ParallelDegree; }
            set {
                if (value <= 0) {
                    throw new ArgumentOutOfRangeException("value", value, "Parallel degree should be greater than zero.");
                }
                   
                // Lowering the degree while routines run can push _Workers to zero or below;
                // RunAll then waits until enough routines finish.
                if (_ParallelDegree != value) {
                    var diff = value - _ParallelDegree;
                    _ParallelDegree = value;
                    _Workers += diff;
                }
            }
        }

        public static bool IsEnabled { get; set; }

        public static IEnumerator RunAll(IEnumerable<IEnumerator> routines) {
            return RunAll(routines, CancellationToken.None);
        }

        public static IEnumerator RunAll(IEnumerable<IEnumerator> routines, CancellationToken cancellationToken) {
            if (routines == null) {
                throw new ArgumentNullException("routines");
            }

            if (cancellationToken.IsCancellationRequested) {
                yield break;
            }

            // In sequential mode, each routine takes a slot and is started, and the slot is
            // returned after yielding the started coroutine.
            if (!IsEnabled) {
                foreach (var routine in routines) {
                    if (cancellationToken.IsCancellationRequested) {
                        yield break;
                    }
                    if (routine == null) {
                        continue;
                    }
                    while (_Workers <= 0) {
                        yield return null;
                    }
                    _Workers--;
                    yield return ScriptRunner.StartCoroutine(routine);
                    _Workers++;
                }
                yield break;
            }
            var runningCount = 0;
            var routineEnumerator = routines.GetEnumerator();
            while (true) {
                while (_Workers <= 0) {
                    yield return null;
                }
                // Checked only after a slot frees. Cancellation stops new starts and ends RunAll
                // without waiting for routines already running.
                if (cancellationToken.IsCancellationRequested) {
                    yield break;
                }
                // A slot is taken before the next routine is requested, and handed back when that
                // routine is null or the sequence has ended.
                _Workers--;
                if (routineEnumerator.MoveNext()) {
                    var routine = routineEnumerator.Current;
                    if (routine == null) {
                        _Workers++;
                        continue;
                    }
                    runningCount++;
                    ScriptRunner.StartCoroutine(routine.ContinueWith(() => {
                        _Workers++;
                        runningCount--;
                    }));
                }
                else {
                    _Workers++;
                    break;
                }
            }
            // Waits for the routines this call started; their own continuations give back their
            // slots.
            while (runningCount > 0) {
                yield return null;
            }
        }

        public static Lock AcquireLock(string lockName) {
            return new Lock(lockName);
        }

        public struct Lock {
            private readonly string _name;
            private readonly bool _owned;

            /// <summary>
            /// Creating a Lock marks the name as held right away when it is free, so Acquire on that Lock returns at once.
            /// </summary>
            public Lock(string name) {
                if (name == null) {
                    throw new ArgumentNullException("name");
                }
                _name = name;
                if (_Locks == null) {
                    _Locks = new HashSet<string>();
                }
                _owned = _Locks.Add(_name);
            }
            /// <summary>
            /// Reports only whether the constructor took the name; it stays false after Acquire
            /// completes.
            /// </summary>
            public bool IsAquired { get { return _owned; } }
            public IEnumerator Acquire() {
                if (_owned) {
                    yield break;
                }
                // Checks once per step until the name is released, then takes it.
                while (_Locks.Contains(_name)) {
                    yield return null;
                }
                _Locks.Add(_name);
            }
            /// <summary>
            /// Removes the name no matter which Lock took it.
            /// </summary>
            public void Release() {
                _Locks.Remove(_name);
            }
        }
    }
}
