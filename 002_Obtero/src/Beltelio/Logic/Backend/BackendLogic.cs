using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using UnityEngine;

namespace Beltelio.Logic.Backend
{
	/// <summary>
	/// Sends BackendRequests through an IBackendSender on a worker thread, so the frame loop never
	/// waits on the network, and calls back on the main thread from BackendLogicRunner's Update.
	/// A request still unanswered after its timeout (seconds, wall clock) ends with Timeout; a late
	/// answer is dropped.
	/// </summary>
	public class BackendLogic
	{
		private class PendingSend
		{
			public OnSendComplete onSendComplete;
			public Stopwatch stopwatch;
			public int timeout;
			public BackendResult result;
			public bool isFinished;
		}

		private static BackendLogic _instance;

		private readonly object _lock = new object();
		private readonly List<PendingSend> _pendings = new List<PendingSend>();
		private readonly Queue<Action> _mainThreadActions = new Queue<Action>();
		private BackendLogicRunner _runner;

		public static BackendLogic Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new BackendLogic();
				}
				return _instance;
			}
		}

		private BackendLogic()
		{
			sender = new BackendSynchronousSender();
		}

		public IBackendSender sender { get; set; }

		public void Send(BackendRequest request, OnSendComplete onSendComplete, params BackendOption[] options)
		{
			PrepareRunner();

			var pending = new PendingSend()
			{
				onSendComplete = onSendComplete,
				stopwatch = Stopwatch.StartNew(),
				timeout = request.timeout,
			};

			lock (_lock)
			{
				_pendings.Add(pending);
			}

			IBackendSender currentSender = sender;
			var thread = new Thread(() =>
			{
				BackendResult result = null;
				try
				{
					currentSender.Execute(request, (BackendResult r) => { result = r; }, options ?? new BackendOption[0]);
				}
				catch (Exception e)
				{
					result = BackendResult.CreateError(BackendResult.Error.ConnectionFailed, errorMessage: e.Message);
				}

				if (result == null)
				{
					result = BackendResult.CreateError(BackendResult.Error.ConnectionFailed);
				}

				lock (_lock)
				{
					pending.result = result;
				}
			});
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Runs the action on the main thread at the next frame.
		/// </summary>
		public void Post(Action action)
		{
			PrepareRunner();

			lock (_lock)
			{
				_mainThreadActions.Enqueue(action);
			}
		}

		/// <summary>
		/// Called by BackendLogicRunner every frame, on the main thread.
		/// </summary>
		public void Update()
		{
			var finished = new List<PendingSend>();
			var actions = new List<Action>();

			lock (_lock)
			{
				for (int i = 0; i < _pendings.Count; i++)
				{
					var pending = _pendings[i];
					if (pending.result == null && pending.timeout > 0 && pending.stopwatch.Elapsed.TotalSeconds >= pending.timeout)
					{
						pending.result = BackendResult.CreateError(BackendResult.Error.Timeout);
					}
					if (pending.result != null)
					{
						pending.isFinished = true;
						finished.Add(pending);
					}
				}
				_pendings.RemoveAll(p => p.isFinished);

				while (_mainThreadActions.Count > 0)
				{
					actions.Add(_mainThreadActions.Dequeue());
				}
			}

			// A callback that throws is logged, as Unity logs an exception out of Update, and the
			// others still run.
			foreach (var pending in finished)
			{
				try
				{
					pending.onSendComplete(pending.result);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
				}
			}

			foreach (var action in actions)
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
				}
			}
		}

		private void PrepareRunner()
		{
			if (_runner != null)
			{
				return;
			}

			var gameObject = new GameObject("BackendLogic");
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			_runner = gameObject.AddComponent<BackendLogicRunner>();
		}
	}
}
