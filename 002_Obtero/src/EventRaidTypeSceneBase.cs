/*
 * Turns a scene parameter into an event id, a raid type and a love-point flag for event scenes
 * that come in raid-type variants. The parameter can be an int, a SceneParam struct or a string.
 * Subclasses read _raidType, which falls back to _defaultRaidType when no type was given.
 * ChangeEventRaidTypeScene passes all three values on, so the next scene starts with the same
 * state.
 */
using Beltelio;
using System.Text.RegularExpressions;

using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using At.Pkgs.Logging;

abstract public class EventRaidTypeSceneBase : EventSceneBase
{
	public struct SceneParam
	{
		public int eventId;
		public EventRaidType raidType;
		public bool isLovePoint;
	}

	private EventRaidType? _raidTypeParam = null;
	protected bool _isLovePoint = false;

	/// <summary>
	/// Matches "id,type" text such as "12,3", which gives event 12 and raid type 3.
	/// </summary>
	private readonly Regex _sceneParamRegex = new Regex(@"^(?<event_id>\d+),(?<raid_type>\d+)$");
	/// <summary>
	/// Matches "id,lp" text such as "12,lp", which gives event 12 with the love-point flag set.
	/// </summary>
	private readonly Regex _sceneParamLovePointRegex = new Regex(@"^(?<event_id>\d+),lp$");

	protected EventRaidType _raidType { get { return _raidTypeParam ?? _defaultRaidType; } }
	protected virtual EventRaidType _defaultRaidType { get { return EventRaidType.Player; } }

	public override void InitWithParam(object sceneParam)
	{
		int eventId = 0;
		_isLovePoint = false;
		
		if (sceneParam is int)
		{
			eventId = (int)sceneParam;
			_raidTypeParam = null;
		}
		else if (sceneParam is SceneParam)
		{
			var param = (SceneParam)sceneParam;
			eventId = param.eventId;
			_raidTypeParam = param.raidType;
			_isLovePoint = param.isLovePoint;
		}
		else if (sceneParam is string)
		{
			var paramText = ((string)sceneParam);
			// A plain number is used as the event id and leaves the raid type as it was. Text
			// matching neither pattern leaves eventId at 0. A digit run too long for an int makes
			// int.Parse throw.
			if(!int.TryParse(paramText, out eventId))
			{
				var regexMatch = _sceneParamRegex.Match(paramText);
				var loveRegexMatch = _sceneParamLovePointRegex.Match(paramText);
				if (regexMatch.Success)
				{
					eventId = int.Parse(regexMatch.Groups["event_id"].Value);
					_raidTypeParam = (EventRaidType)int.Parse(regexMatch.Groups["raid_type"].Value);
				}
				
				if(loveRegexMatch.Success)
				{
					eventId = int.Parse(loveRegexMatch.Groups["event_id"].Value);
					_isLovePoint = true;
				}
			}
		}
		
		// Event id 0, from an unknown type or unmatched text, skips base initialization entirely.
		if (eventId != 0)
		{
			base.InitWithParam(eventId);
		}
	}

	protected void ChangeEventRaidTypeScene<T>() where T : EventRaidTypeSceneBase
	{
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<T>(
			new SceneParam { eventId = _eventId, raidType = _raidType, isLovePoint = _isLovePoint }
		);
	}
}
