/*
 * Queues asset loads by bundle name and runs them through Parallel.RunAll, with pooled
 * LoadWorkItem jobs doing the work. The first Enqueue while idle starts a chain of three steps.
 * BeginWork resets the counters and the queue-wide token, Jobs schedules the work, and Cleanup
 * waits until every job is released, then clears the lists and returns to Idle. _jobs grows by
 * index, _schedulerIndex marks the next job to start, _loadingJobIndices holds the running jobs
 * and _loadedCount counts the released ones. Both progress values are derived from these.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Collections;

namespace Beltelio.Assets {
    internal class LoadingQueue {
        /// <summary>
        /// Counts jobs passed to Job.Release, whether they ran or were skipped; Cleanup waits for
        /// it to reach _jobs.Count.
        /// </summary>
        private int _loadedCount;
        private int _schedulerIndex;
        private LoadingQueueStatus _status;
        private float _totalProgress;
        private float _itemProgress;
        /// <summary>
        /// Indices into _jobs of work items whose Load has started and that have not yet been
        /// released.
        /// </summary>
        private List<int> _loadingJobIndices = new List<int>();
        private List<Job> _jobs = new List<Job>();

        public LoadingQueue() {
        }

        public bool IsLoading { get { return _status != LoadingQueueStatus.Idle; } }

        public float TotalProgress {
            get {
                if (IsLoading) {
                    UpdateProgress();
                }
                return _totalProgress;
            }
        }

        public float ItemProgress {
            get {
                if (IsLoading) {
                    UpdateProgress();
                }
                return _itemProgress;
            }
        }

        public CancellationToken CancellationToken { get; private set; }

        /// <summary>
        /// A bundle name unknown to AssetBundleDatabase is reported through the callback at once as
        /// MissingAssetBundle and never joins the queue.
        /// </summary>
        public void Enqueue(string assetBundleName, string assetName, Type assetType, AssetBundleLoadOptions options, CancellationToken cancellationToken, AssetLoadCallback callback) {
            var metadata = AssetBundleDatabase.Get(assetBundleName);
            var workItem = ObjectPool<LoadWorkItem>.Obtain()
                .Initialize(metadata.DownloadUrl, metadata.Version, assetName, assetType, options, cancellationToken, callback);
            if (metadata == AssetBundleMetadata.None) {
                workItem.Status = JobStatus.MissingAssetBundle;
                callback(workItem, null, null);
                return;
            }
            // The job index equals the job's position in _jobs, which stays stable until Cleanup
            // clears the list.
            _jobs.Add(new Job(this, _jobs.Count, workItem, assetBundleName, assetName));
            switch (_status) {
            case LoadingQueueStatus.Idle:
                ScriptRunner.StartCoroutine(
                    BeginWork().ContinueWith(
                        Parallel.RunAll(Jobs()).ContinueWith(
                            Cleanup())));
                break;
            case LoadingQueueStatus.WaitingForCompletion:
                // Workers only run while a scheduler is available.
                // So in case of LoadingQueueStatus.SchedulingJobs, the running scheduler will automatically continue.
                ScriptRunner.StartCoroutine(Parallel.RunAll(Jobs()));
                break;
            }
        }

        /// <summary>
        /// Heads the chain started from Enqueue, so each busy period gets a fresh queue-wide token
        /// and counters starting from zero.
        /// </summary>
        private IEnumerator BeginWork() {
            _loadedCount = 0;
            _schedulerIndex = 0;
            _itemProgress = 0f;
            _totalProgress = 0f;
            CancellationToken = new CancellationToken();
            _status = LoadingQueueStatus.SchedulingJobs;
            yield return null;
        }

        public void Enqueue<TAsset>(string assetBundleName, string assetName, AssetBundleLoadOptions options, CancellationToken cancellationToken, AssetLoadCallback callback) where TAsset : UnityEngine.Object {
            Enqueue(assetBundleName, assetName, typeof(TAsset), options, cancellationToken, callback);
        }

        /// <summary>
        /// Searches only running jobs; a job that is still waiting or already finished reports 0.
        /// </summary>
        public float QueryProgress(string assetBundleName, string assetName) {
            for (int n = _loadingJobIndices.Count, j = 0; j < n; j++) {
                var index = _loadingJobIndices[j];
                var job = _jobs[index];
                if (assetBundleName == job.AssetBundleName && assetName == job.AssetName) {
                    return job.WorkItem.Progress;
                }
            }
            return 0f;
        }

        /// <summary>
        /// Reads _jobs.Count again on each step, so jobs enqueued while this enumerator is being
        /// consumed are scheduled by it too.
        /// </summary>
        private IEnumerable<IEnumerator> Jobs() {
            while (_schedulerIndex < _jobs.Count) {
                // Canceling the queue token releases every job not yet started without running it,
                // then moves the scheduler index past those jobs.
                if (CancellationToken.IsCancellationRequested) {
                    for (int i = _schedulerIndex; i < _jobs.Count; i++) {
                        Job.Release(_jobs[i]);
                    }
                    _schedulerIndex = _jobs.Count;
                    _status = LoadingQueueStatus.WaitingForCompletion;
                    yield break;
                }
                var job = _jobs[_schedulerIndex];
                // A job whose own token is canceled is released without running Load.
                if (job.WorkItem.CancellationToken.IsCancellationRequested) {
                    Job.Release(job);
                }
                else {
                    yield return Job.Run(job);
                }
                _schedulerIndex++;
            }
            _status = LoadingQueueStatus.WaitingForCompletion;
        }

        /// <summary>
        /// Ends once _loadedCount has caught up with _jobs.Count; both progress values then read 1
        /// until the next BeginWork.
        /// </summary>
        private IEnumerator Cleanup() {
            while (_loadedCount < _jobs.Count) {
                yield return null;
            }
            _jobs.Clear();
            _loadingJobIndices.Clear();
            _totalProgress = 1f;
            _itemProgress = 1f;
            _status = LoadingQueueStatus.Idle;
        }

        private void UpdateProgress() {
            _itemProgress = 0f;
            if (_loadingJobIndices.Count > 0) {
                float p = 0f;
                var n = _loadingJobIndices.Count;
                for (int i = 0; i < n; i++) {
                    var jobIndex = _loadingJobIndices[i];
                    var item = _jobs[jobIndex].WorkItem;
                    p += item.Progress;
                }
                _itemProgress = p / n;
            }
            // Finished jobs count fully and running jobs by their mean progress. With 4 jobs, 1
            // finished and 2 running at 0.5 and 0.3, item progress is 0.4 and the total is 0.25 +
            // 0.4 * 0.5 = 0.45.
            _totalProgress = (float)_loadedCount / _jobs.Count + _itemProgress * ((float)_loadingJobIndices.Count / _jobs.Count);
        }

        private struct Job {
            private readonly string _assetBundleName;
            private readonly string _assetName;
            private readonly LoadingQueue _queue;
            private readonly int _jobIndex;
            private LoadWorkItem _workItem;

            public Job(LoadingQueue queue, int index, LoadWorkItem workItem, string abName, string assetName) {
                _queue = queue;
                _jobIndex = index;
                _workItem = workItem;
                _assetBundleName = abName;
                _assetName = assetName;
            }

            public LoadWorkItem WorkItem { get { return _workItem; } }
            public string AssetBundleName { get { return _assetBundleName; } }
            public string AssetName { get { return _assetName; } }

            /// <summary>
            /// After adds the index to the running list when Load is first stepped, not when Run is
            /// called; the continuation releases the job once Load has ended.
            /// </summary>
            public static IEnumerator Run(Job job) {
                return job._workItem.Load().After(() => {
                    job._queue._loadingJobIndices.Add(job._jobIndex);
                }).ContinueWith(() => {
                    Release(job);
                });
            }

            /// <summary>
            /// Returns the work item to the pool, where Cleanup clears its callback and token, and
            /// counts the job as loaded. A job that never started is not in the running list, which
            /// is the case the log line reports.
            /// </summary>
            public static void Release(Job job) {
                ObjectPool<LoadWorkItem>.Return(job._workItem);
                job._workItem = null;
                var removed = job._queue._loadingJobIndices.Remove(job._jobIndex);
                if (!removed) {
                    UnityEngine.Debug.Log("This job queue is probably canceled by CancellationToken.");
                }
                job._queue._loadedCount++;
            }
        }

        private enum LoadingQueueStatus {
            Idle,
            SchedulingJobs,
            WaitingForCompletion,
        }
    }
}
