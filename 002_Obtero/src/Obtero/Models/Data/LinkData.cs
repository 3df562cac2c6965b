/*
 * Describes where a link leads: a URL, an in-app scene with an optional parameter, a dialog, a
 * report or a wall. CreateFromLinkText turns raw text into a LinkData by trying JSON, then a
 * scheme-like URL, then a scene name. Assigning scene splits "Name?param" into sceneType and
 * sceneParam, and the is* properties test which targets are filled; several can be true at once,
 * so callers pick the order in which to act on them.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// リンクデータ
	/// </summary>
	[Serializable]
	public class LinkData : AbstractEntity, LinkDataEntity
	{
		/// <summary>
		/// URL
		/// </summary>
		[JsonProperty("url")]
		public string url;
		
		/// <summary>
		/// シーン指定ダイアログのタイトル
		/// </summary>
		[JsonProperty("dialog_title")]
		public string dialogTitle;

		/// <summary>
		/// シーン指定ダイアログの本文
		/// </summary>
		[JsonProperty("dialog_body")]
		public string dialogBody;
		
		/// <summary>
		/// report_type
		/// </summary>
		[JsonProperty("report_type")]
		public int? reportType;
		
		/// <summary>
		/// report_value
		/// </summary>
		[JsonProperty("report_value")]
		public string reportValue;

		/// <summary>
		/// Wall指定。nullなら指定なし
		/// </summary>
		[JsonProperty("wall")]
		public WallType? wall;
		/// <summary>
		/// wallの種類
		/// </summary>
		public enum WallType
		{
			CAR  = 1,//CAR
			AppDriver  = 2,//AppDriver
		}
		
		/// <summary>
		/// Raw scene text as received; the setter derives sceneType and sceneParam from it each
		/// time it is assigned.
		/// </summary>
		private string _scene;
		/// <summary>
		/// シーン名
		/// </summary>
		[JsonProperty("scene")]
		public virtual string scene
		{
			get { return _scene; }
			set
			{
				_scene = value;

				string sceneName = null;
				// A null scene clears the parsed values, since Regex.Match rejects null input.
				if (_scene == null)
				{
					sceneParam = null;
					sceneType = null;
					return;
				}
				// The greedy scene group splits at the last '?' that has text after it:
				// "EventScene?42" gives scene "EventScene" and param "42", and "A?b?c" gives scene
				// "A?b" and param "c".
				var match = _sceneRegex.Match(_scene);
				if (match.Success)
				{
					sceneName = match.Groups["scene"].Value;
					string param = match.Groups["param"].Value;
					int intParam;
					// The parameter is typed in steps: "42" becomes int 42, "3000000000" overflows
					// int and becomes long, and "1,2" stays a string that GetLinkSceneParams can
					// split.
					if (int.TryParse(param, out intParam))
					{
						sceneParam = intParam;
					}
					else
					{
						long longParam;
						if (long.TryParse(param, out longParam))
						{
							sceneParam = longParam;
						}
						else
						{
							sceneParam = param;
						}
					}
				}
				else
				{
					// Without a match the whole text is the scene name; "Home?" does not match
					// because the param group needs a character, so the name stays "Home?".
					sceneName = _scene;
					sceneParam = null;
				}

				// 0.11.0 で GachaGoldScene は GachaTopScene に統合された
				if (sceneName == "GachaGoldScene") {
					sceneType = typeof(GachaTopScene);
				}
				else
				{
					// isScene depends only on this result, so an unknown name leaves sceneType at
					// whatever GetSceneType returns for it.
					sceneType = SceneManager.GetSceneType(sceneName);
				}
			}
		}

		static readonly Regex _sceneRegex = new Regex("^(?<scene>.+)\\?(?<param>.+)$");

		/// <summary>
		/// Any text with a colon that has characters on both sides counts as a URL, so scene text
		/// containing such a colon is never treated as a scene.
		/// </summary>
		static readonly Regex _schemeRegex = new Regex("^.+:.+$");

		/// <summary>
		/// シーンの型
		/// </summary>
		[JsonIgnore]
		public Type sceneType
		{
			get; private set;
		}

		/// <summary>
		/// シーンへの引数
		/// </summary>
		[JsonIgnore]
		public object sceneParam
		{
			get; private set;
		}
		
		/// <summary>
		/// シーン指定
		/// </summary>
		[JsonIgnore]
		public bool isScene { get { return sceneType != null; } }

		/// <summary>
		/// URL指定
		/// </summary>
		[JsonIgnore]
		public bool isURL { get { return !string.IsNullOrEmpty(url); } }
		
		/// <summary>
		/// ダイアログ指定
		/// </summary>
		[JsonIgnore]
		public bool isDialog { get { return !string.IsNullOrEmpty(dialogTitle) && !string.IsNullOrEmpty(dialogBody); } }
		
		/// <summary>
		/// レポート指定
		/// </summary>
		[JsonIgnore]
		public bool isReport { get { return reportType != null && !string.IsNullOrEmpty(reportValue); } }
		
		/// <summary>
		/// Wall指定
		/// </summary>
		[JsonIgnore]
		public bool isWall { get { return wall != null; } }

		static readonly string[] _seperators = new[] { "," };

		public static LinkData CreateFromLinkText(string linkText)
		{
			// Null or empty text gives null, not an empty LinkData.
			if (string.IsNullOrEmpty(linkText))
			{
				return null;
			}
			// JSON is tested first because a one-line JSON object such as {"url":"a:b"} would also
			// match the scheme pattern; deserializing assigns through the scene setter, so
			// sceneType is filled here as well.
			if (linkText.StartsWith("{"))
			{
				return JsonConvert.DeserializeObject<LinkData>(linkText);
			}
			if (_schemeRegex.IsMatch(linkText))
			{
				return new LinkData { url = linkText };
			}
			// Everything else goes through the scene setter, which parses it exactly as JSON input
			// would.
			return new LinkData { scene = linkText };
		}

		/// <summary>
		/// SceneParamを','で区切って返す
		/// </summary>
		public static string[] GetLinkSceneParams(string sceneParam)
		{
			// Keeps empty entries: "1,,2" yields three elements with an empty middle one; a null
			// argument throws.
			return sceneParam.Split(_seperators, StringSplitOptions.None);
		}
	}
}
