using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Obtero.Models.Data;

/// <summary>
/// Fills the placeholders written <:name:> in texts from the server (links, messages, page
/// conditions) with the player's current values. A placeholder it has no value for stays as it
/// is and counts as a null value.
/// </summary>
public class SourceReplacer
{
	private static SourceReplacer _instance;

	private static readonly Regex _placeholderRegex = new Regex("<:([^:<>]+):>");

	private readonly Dictionary<string, Func<string>> _values = new Dictionary<string, Func<string>>();

	public static SourceReplacer GetInstance()
	{
		if (_instance == null)
		{
			_instance = new SourceReplacer();
		}
		return _instance;
	}

	private SourceReplacer()
	{
		_values["player_id"] = () => MyUserData.Instance != null ? MyUserData.Instance.playerId.ToString() : null;
		_values["team_id"] = () => MyUserData.Instance != null ? MyUserData.Instance.teamId.ToString() : null;
		_values["inviter_code"] = () => MyUserData.Instance != null ? MyUserData.Instance.inviterCode : null;
		_values["event_id"] = () =>
		{
			EventLargeData eventData = GetEventData();
			return eventData != null ? eventData.id.ToString() : null;
		};
		_values["event_name"] = () =>
		{
			EventLargeData eventData = GetEventData();
			return eventData != null ? eventData.name : null;
		};
	}

	private static EventLargeData GetEventData()
	{
		return Obtero.Service.EventServiceGenerated.New().GetState().GetEventDataForSourceReplacer();
	}

	/// <summary>Gives a placeholder a value of its own (or replaces the one it has).</summary>
	public void SetValue(string name, Func<string> value)
	{
		_values[name] = value;
	}

	public string Replace(string source)
	{
		bool isNull;
		return Replace(source, out isNull);
	}

	/// <summary>isNull: some placeholder had no value.</summary>
	public string Replace(string source, out bool isNull)
	{
		isNull = false;
		if (string.IsNullOrEmpty(source))
		{
			return source;
		}
		bool anyNull = false;
		string replaced = _placeholderRegex.Replace(source, match =>
		{
			Func<string> getValue;
			string value = _values.TryGetValue(match.Groups[1].Value, out getValue) ? getValue() : null;
			if (value == null)
			{
				anyNull = true;
				return match.Value;
			}
			return value;
		});
		isNull = anyNull;
		return replaced;
	}

	/// <summary>The mail link for sending in an episode on the given theme.</summary>
	public string GetFriendshipEpisodeContributionMail(string themeName)
	{
		string subject = string.Format(Localization.instance.Get("friendship_episode_contribution_mail_title"), themeName);
		string body = Replace(string.Format(Localization.instance.Get("friendship_episode_contribution_mail_body"), themeName));
		return "mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body);
	}
}
