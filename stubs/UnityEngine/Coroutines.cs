// Stand-in for the Unity engine (a host program that can't be had here): coroutine handles and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Other, Async }
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal Wait m_wait;
		internal float m_until;
		internal int m_yieldFrame;
		internal object m_waitObj;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			m_owner = owner;
			m_root = root;
			m_methodName = methodName;
			m_stack.Push(root);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : m_progress; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		internal void Complete() { m_progress = 1f; m_done = true; }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object[] m_assets = new Object[0];
		public Object asset { get { return m_assets.Length > 0 ? m_assets[0] : null; } }
		public Object[] allAssets { get { return m_assets; } }
	}

	public static class Time
	{
		static float s_timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Advances only by the dt that each engine step passes in, so it is simulated time and
		/// never reads a real clock, unlike Unity, where it is wall-clock time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Always equal to time in this stub, whereas in Unity fixedTime is the time at which the
		/// latest fixed step began, so it can lag behind time within a frame.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static int frameCount { get { return Engine.s_frame; } }
		public static float timeScale
		{
			get { return s_timeScale; }
			set { if (value < 0f) throw new ArgumentException("Time.timeScale is out of range."); s_timeScale = value; }
		}
		static float s_levelLoadTime;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * s_timeScale;
			time += deltaTime;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
		}
		internal static void LevelLoaded() { s_levelLoadTime = time; }
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			s_timeScale = 1f;
			fixedDeltaTime = 0.02f;
			s_levelLoadTime = 0f;
		}
	}
}
