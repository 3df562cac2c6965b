// Stand-in for the At.Pkgs logging library (outside code that can't be had here): named logs whose level comes from name rules, written through an appender (the console by default).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using At.Pkgs.Logging.Rule;
using At.Pkgs.Logging.Sink;

namespace At.Pkgs.Logging
{
	public enum LogLevel
	{
		Trace,
		Debug,
		Info,
		Warn,
		Error,
		Fatal,
	}

	/// <summary>One log record.</summary>
	public class LogEntity
	{
		public DateTime Timestamp { get; private set; }
		public string Name { get; private set; }
		public LogLevel Level { get; private set; }
		public object Message { get; private set; }
		public Exception Exception { get; private set; }

		public LogEntity(string name, LogLevel level, object message, Exception exception)
		{
			Timestamp = DateTime.Now;
			Name = name;
			Level = level;
			Message = message;
			Exception = exception;
		}
	}

	/// <summary>A named log; records below its level are dropped.</summary>
	public class Log
	{
		readonly LogManager manager;

		public string Name { get; private set; }

		internal Log(LogManager manager, string name)
		{
			this.manager = manager;
			Name = name;
		}

		public LogLevel Level
		{
			get { return manager.LevelFor(Name); }
		}

		public bool IsEnabled(LogLevel level)
		{
			return level >= Level;
		}

		public void Write(LogLevel level, object message, Exception exception = null)
		{
			if (IsEnabled(level))
			{
				manager.Write(new LogEntity(Name, level, message, exception));
			}
		}
	}

	public class LogManager
	{
		/// <summary>The level of a log that no rule matches.</summary>
		public const LogLevel DefaultLevel = LogLevel.Info;

		readonly Dictionary<string, Log> logs = new Dictionary<string, Log>();
		LogLevelResolver[] resolvers = new LogLevelResolver[0];

		public FormatAppender Appender { get; set; }

		public LogManager()
		{
			Appender = new FormatAppender();
		}

		/// <summary>Replaces the level rules; the first rule that answers for a name wins.</summary>
		public void Update(params LogLevelResolver[] resolvers)
		{
			this.resolvers = resolvers ?? new LogLevelResolver[0];
		}

		public Log LogFor(string name)
		{
			name = name ?? string.Empty;
			Log log;
			if (!logs.TryGetValue(name, out log))
			{
				log = new Log(this, name);
				logs[name] = log;
			}
			return log;
		}

		/// <summary>The log named after the target's type (or the target itself when it is a type).</summary>
		public Log LogFor(object target)
		{
			Type type = target as Type ?? (target != null ? target.GetType() : null);
			return LogFor(type != null ? type.FullName : null);
		}

		internal LogLevel LevelFor(string name)
		{
			foreach (var resolver in resolvers)
			{
				LogLevel? level = resolver(name);
				if (level.HasValue)
				{
					return level.Value;
				}
			}
			return DefaultLevel;
		}

		internal void Write(LogEntity entity)
		{
			if (Appender != null)
			{
				Appender.Append(entity);
			}
		}
	}
}

namespace At.Pkgs.Logging.Rule
{
	/// <summary>True when a log name matches.</summary>
	public delegate bool LogMatcher(string name);

	/// <summary>The level for a log name, or null when the rule does not apply.</summary>
	public delegate LogLevel? LogLevelResolver(string name);

	public static class LogMatchers
	{
		/// <summary>Matches names against a pattern where * is any run of characters and ? one character.</summary>
		public static LogMatcher NameMatchesPattern(string pattern)
		{
			var regex = new Regex("^" + Regex.Escape(pattern ?? string.Empty).Replace("\\*", ".*").Replace("\\?", ".") + "$");
			return name => regex.IsMatch(name ?? string.Empty);
		}
	}

	public static class LogLevelResolvers
	{
		public static LogLevelResolver LogMatches(LogMatcher matcher, LogLevel level)
		{
			return name => matcher(name) ? level : null;
		}
	}
}

namespace At.Pkgs.Logging.Sink
{
	/// <summary>Formats a record as one line and writes it; this base writes to the console.</summary>
	public class FormatAppender
	{
		public void Append(LogEntity entity)
		{
			Append(entity, Format(entity));
		}

		public virtual string Format(LogEntity entity)
		{
			string line = entity.Timestamp.ToString("HH:mm:ss.fff") + " " + entity.Level.ToString().ToUpperInvariant() + " " + entity.Name + ": " + entity.Message;
			if (entity.Exception != null)
			{
				line += Environment.NewLine + entity.Exception;
			}
			return line;
		}

		protected virtual void Append(LogEntity entity, string formatted)
		{
			Console.WriteLine(formatted);
		}

		public virtual void Flush()
		{
			Console.Out.Flush();
		}

		public virtual void Close()
		{
		}
	}
}
