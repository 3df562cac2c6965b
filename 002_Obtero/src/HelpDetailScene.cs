using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// Shows one help section: its title and its body from the help service. Opened with the
/// section's anchor name (HelpSectionLargeData.AnchorName) or with the section itself; the previous
/// and next buttons step through the sections of the same help page.
/// </summary>
public class HelpDetailScene : SceneRoot
{
	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _bodyLabel;

	[SerializeField]
	private GameObject _prevButton;

	[SerializeField]
	private GameObject _nextButton;

	private HelpSectionLargeData _section;

	public HelpSectionLargeData section
	{
		get { return _section; }
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// as the scene file wired
		UIButtonMessage prev = _prevButton.AddComponent<UIButtonMessage>(); prev.target = gameObject; prev.functionName = "OnClickPrevButton";
		UIButtonMessage next = _nextButton.AddComponent<UIButtonMessage>(); next.target = gameObject; next.functionName = "OnClickNextButton";
		base.Awake();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		_section = null;
		if (sceneParam is HelpSectionLargeData)
		{
			_section = (HelpSectionLargeData)sceneParam;
		}
		else if (sceneParam is HelpSectionLargeData.AnchorName)
		{
			_section = FindSection((HelpSectionLargeData.AnchorName)sceneParam);
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		ShowSection(() => base.InitAsync(onComplete));
	}

	/// <summary>The section whose anchor name matches (anchor names come as text).</summary>
	public static HelpSectionLargeData FindSection(HelpSectionLargeData.AnchorName anchorName)
	{
		string name = anchorName.ToString();
		foreach (HelpSectionLargeData helpSection in MasterDataManager.helpSections)
		{
			if (helpSection.anchorName == name)
			{
				return helpSection;
			}
		}
		return null;
	}

	private void ShowSection(System.Action onComplete)
	{
		if (_section == null)
		{
			_titleLabel.text = string.Empty;
			_bodyLabel.text = string.Empty;
			_prevButton.SetActive(false);
			_nextButton.SetActive(false);
			onComplete();
			return;
		}

		_titleLabel.text = _section.title;
		_prevButton.SetActive(_section.GetPrevHelpSection() != null);
		_nextButton.SetActive(_section.GetNextHelpSection() != null);
		Obtero.Service.HelpServiceGenerated.New().SectionBody(_section.id, body =>
		{
			_bodyLabel.text = body;
			onComplete();
		},
		metadata =>
		{
			onComplete();
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	private void OnClickPrevButton()
	{
		MoveSection(_section != null ? _section.GetPrevHelpSection() : null);
	}

	private void OnClickNextButton()
	{
		MoveSection(_section != null ? _section.GetNextHelpSection() : null);
	}

	private void MoveSection(HelpSectionLargeData helpSection)
	{
		if (helpSection == null)
		{
			return;
		}
		_section = helpSection;
		ShowSection(() => { });
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_help");
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}
}
