/*
 * Shows one friendship episode: its title, a contributor line, and an XML body that the episode
 * service fetches by the episode id. Prev and next buttons step to neighbouring episodes without
 * leaving the scene. InitWithParam resolves _currentData from either episode data or an int id.
 * FetchXmlBody, StartScene and GetHeader all read _currentData, so it has to be set before they
 * run. Format clears the current, previous and next episodes.
 */
using System.Xml.Serialization;
using UnityEngine;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;

public class FriendshipEpisodeScene : LoadXMLViewerSceneBase
{
	[SerializeField] private UILabel _titleLabel;
	[SerializeField] private UILabel _contributorInfoLabel;
	[SerializeField] private Button _prevButton;
	[SerializeField] private Button _nextButton;

	/// <summary>
	/// The episode on screen; _prevData and _nextData are its neighbours, looked up in StartScene.
	/// </summary>
	private FriendshipEpisodeData _currentData;
	private FriendshipEpisodeData _prevData;
	private FriendshipEpisodeData _nextData;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file wired the previous and next buttons to these handlers.
		_prevButton.onClicked = OnTapPrev;
		_nextButton.onClicked = OnTapNext;
		base.Awake();
	}

	/// <summary>
	/// Builds the task step that loads the body. On success the service's string becomes the step's
	/// last result with success metadata. On failure the step finishes with error metadata and an
	/// empty body.
	/// </summary>
	protected override Task<string>.OnStartTaskDelegate FetchXmlBody()
	{
		return delegate(Task<string>.Callbacks callbacks, string lastResult)
		{
			EpisodeServiceGenerated.New().Friendship(
				_currentData.id,
				delegate(string body)
				{
					callbacks.onFinishWithLastResult.Invoke(Metadata.CreateSuccess(), body);
				},
				delegate(Metadata metadata)
				{
					// The error is not reported here; it is wrapped in _onError so that
					// SystemMessageManager receives the failure metadata later.
					_onError = delegate()
					{
						Singleton<SystemMessageManager>.Instance.HandleError(metadata);
					};
					callbacks.onFinishWithLastResult.Invoke(Metadata.CreateError(), string.Empty);
				}
			);
		};
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		
		if(sceneParam is FriendshipEpisodeData)
		{
			_currentData = (FriendshipEpisodeData)sceneParam;
		}
		else if(sceneParam is int)
		{
			_currentData = MasterDataManager.GetFriendshipEpisode((int)sceneParam);
		}
		if(_currentData != null)
		{
			_titleLabel.text = _currentData.title;
			_contributorInfoLabel.text = GetContributorInfomationText(_currentData.leagueId, _currentData.teamName, _currentData.contributorName);
		}
		else
		{
			// No episode was found, so the error is logged and loading is cancelled. The labels
			// keep whatever text they had before.
			Debug.LogError("not found friendship episode for " + sceneParam.ToString());
			Singleton<SceneManager>.Instance.CancelLoading();
			return;
		}
	}
	
	/// <summary>
	/// Static, and reads no scene state. It builds up to two lines. The first is the league name
	/// and the team's full name, joined by "／" when both are present; the second is the contributor
	/// format. For example, a known league plus team "B" and contributor "C" gives league + "／" +
	/// full name of B + "\n" + formatted C. An unknown league id adds nothing. With every input
	/// empty, it returns an empty string.
	/// </summary>
	public static string GetContributorInfomationText(int? leagueId, string teamName, string contributorName)
	{
		var builder = string.Empty;
		// リーグ名の設定
		if(leagueId != null)
		{
			LeagueMinimumData leagueData = MasterDataManager.GetLeagueData((int)leagueId);
			if(leagueData != null)
			{
				builder += leagueData.name;
			}
		}
		// チーム名の設定
		if(!string.IsNullOrEmpty(teamName))
		{
			// リーグ名とチーム名の間にセパレーターを挿入
			if(!string.IsNullOrEmpty(builder))
			{
				builder += "／";
			}
			builder += TeamMinimumData.GetFullName(teamName);
		}
		if(!string.IsNullOrEmpty(builder))
		{
			// The line break is added only after a league or team part, so a contributor-only
			// result has no leading blank line.
			builder += "\n";
		}
		// 提供者の設定
		if(!string.IsNullOrEmpty(contributorName))
		{
			builder += string.Format(Localization.instance.Get("friendship_episode_contributor_name_format"), contributorName);
		}
		return builder;
	}

	public override void StartScene()
	{
		// Neighbours are looked up before base.StartScene, and each button is disabled when there
		// is no neighbour in that direction.
		_prevData = _currentData.GetPrevFriendshipEpisode();
		_prevButton.IsEnabled = (_prevData != null);
		_nextData = _currentData.GetNextFriendshipEpisode();
		_nextButton.IsEnabled = (_nextData != null);

		base.StartScene();

	}

	public override void Format()
	{
		_currentData = null;
		_prevData = null;
		_nextData = null;

		base.Format();
	}

	public override string GetHeader()
	{
		return string.Format(Localization.instance.Get("header_friendship_episode"), _currentData.GetThemeName());
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.TitleWithBackground;
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack()
	{
		Back();
	}

	protected override void Back()
	{
		if(Singleton<SceneManager>.Instance.previousMainScene == typeof(FriendshipEpisodeListScene))
		{
			SlideObject.Ready(SlideObject.SlideDirection.Right);
		}

		// If BackScene reports no earlier scene, the user lands on the town scene instead.
		var backSceneRet = BackScene();		
		if(!backSceneRet)
		{
			Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		}
	}

	private void OnTapPrev()
	{
		if(_prevData != null)
		{
			// Reloads this same scene with the neighbouring episode, which goes through
			// InitWithParam again.
			ChangeSameScene(_prevData, true);
		}
	}

	private void OnTapNext()
	{
		if(_nextData != null)
		{
			ChangeSameScene(_nextData, true);
		}
	}
}
