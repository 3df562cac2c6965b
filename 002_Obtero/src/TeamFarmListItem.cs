/*
 * Fills one team row of a list from a TeamLargeData: the name, the prefecture after a slash, the
 * pitcher, fielder and farm user counts through one localized format, and the appeal text. When
 * the inner scroll view can scroll vertically, the scroll thumb and background join the tap effect
 * targets. LateUpdate re-enables the vertical scroll bar in each frame where it finds it disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamFarmListItem : ListItemBase {

	[SerializeField] UILabel _teamName;
	[SerializeField] UILabel _prefectureName;
	[SerializeField] UILabel _pitcherNumber;
	[SerializeField] UILabel _fielderNumber;
	[SerializeField] UILabel _farmNumber;
	[SerializeField] UILabel _appealLabel;
	[SerializeField] UIScrollView _scrollView;
	[SerializeField] TapEffect _tapEffect;
	[SerializeField] UIWidget _scrollBackground;
	[SerializeField] UIWidget _scrollThumb;
					
	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);

		Obtero.Models.Data.TeamLargeData team = (Obtero.Models.Data.TeamLargeData)listItemParam.val;
		// A null value leaves every label unchanged.
		if(team != null) {
			_teamName.text = team.name;
			_prefectureName.text = "/" + team.prefectureData.name;
			string format = Localization.instance.Get("user_number");
			_pitcherNumber.text = string.Format(format, team.pitcherNum);
			_fielderNumber.text = string.Format(format, team.fielderNum);
			_farmNumber.text = string.Format(format, team.farmUserNum.Value);
			_appealLabel.text = team.syllable;

			if(_scrollView.shouldMoveVertically) {
				// Copies the existing targets and appends the two widgets, then replaces the
				// array, since an array cannot grow in place.
				var list = new List<UIWidget>(_tapEffect.effectTargets);
				list.Add(_scrollThumb);
				list.Add(_scrollBackground);
				_tapEffect.effectTargets = list.ToArray();
			}
		}
	}

	void LateUpdate() {
		if(!_scrollView.verticalScrollBar.enabled) {
			_scrollView.verticalScrollBar.enabled = true;
		}
	}
}
