/*
 * A button that shows a team's name and opens that team's top page when tapped. SetTeam copies the
 * id and name, the label pads the name with a space on each side, and a tap without a positive
 * team id does nothing.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;

public class TeamButton : Button 
{
	public int teamId { get; set; }
	private string _teamName = string.Empty;
	public string teamName
	{
		get{
			return _teamName;
		}
		set{
			if(_teamNameLabel != null)
			{
				_teamNameLabel.text = " " + value + " ";
			}
			_teamName = value;
		}
	}
	[SerializeField]
	private SpacingLabel _teamNameLabel;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired
		WireTaps(new GameObject[] { gameObject }, new string[] { "OnTapTeamButton" });
	}

	public void SetTeam(KoshienEntryTeamDetailData teamData)
	{
		teamId = teamData.teamId;
		teamName = teamData.teamName;
	}

	public void OnTapTeamButton()
	{
		if (teamId > 0) {
			ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(teamId);
		}
	}
}
