/*
 * Hands out loggers from one shared LogManager whose output goes to the Unity console. The static
 * constructor builds the manager, attaches UnityAppender and passes Update a rule built from the
 * name pattern "*" and Warn. All of this happens before any LogFor call can run.
 */
using UnityEngine;
using At.Pkgs.Logging;
using At.Pkgs.Logging.Sink;
using At.Pkgs.Logging.Rule;

namespace Beltelio.Util
{
	/// <summary>
	/// ログ関連のユーティリティ関数群
	/// </summary>
	public static class LogUtil
	{
		private class UnityAppender : FormatAppender
		{
			public UnityAppender() : base()
			{ }

			/// <summary>
			/// Outputを実装する
			/// </summary>
			protected override void Append(LogEntity entity, string formatted)
			{
				// Any exception while writing is swallowed, so logging never throws into the
				// caller.
				try
				{
					// Fatal and Error go to LogError, Warn goes to LogWarning, and every other
					// level goes to plain Log.
					switch (entity.Level)
					{
						case LogLevel.Fatal:
						case LogLevel.Error:
							Debug.LogError(formatted);
							break;
						case LogLevel.Warn:
							Debug.LogWarning(formatted);
							break;
						default:
							Debug.Log(formatted);
							break;
					}
				}
				catch
				{
					// 何も出力しない
				}
			}

			/// <summary>
			/// Nothing is buffered here, so Flush and Close have no work to do.
			/// </summary>
			public override void Flush()
			{ }

			public override void Close()
			{ }
		}

		private static LogManager _manager;

		static LogUtil()
		{
			_manager = new LogManager();
			_manager.Appender = new UnityAppender();
			_manager.Update(
				LogLevelResolvers.LogMatches(LogMatchers.NameMatchesPattern("*"), LogLevel.Warn)
				);
		}

		/// <summary>
		/// 名前を指定してログを取得する
		/// </summary>
		public static Log LogFor(string name)
		{
			return _manager.LogFor(name);
		}
		public static Log LogFor(object target)
		{
			return _manager.LogFor(target);
		}
	}
}
