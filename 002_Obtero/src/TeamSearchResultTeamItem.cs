/*
 * Fills one search result row from the TeamLargeData in the row parameter's val: school name,
 * fielder and pitcher counts, and prefecture.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;

public class TeamSearchResultTeamItem : ListItemBase
{
	[SerializeField]
	private UILabel _schoolName;
	
	[SerializeField]
	private UILabel _prefectureName;

	[SerializeField]
	private UILabel _fielderNumber;
	
	[SerializeField]
	private UILabel _pitcherNumber;
	
	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);
		TeamLargeData param = (TeamLargeData)listItemParam.val;
		
		_schoolName.text = param.name;
		_fielderNumber.text = param.fielderNum.ToString();
		_pitcherNumber.text = param.pitcherNum.ToString();

		// Without prefecture data the label keeps whatever text it already had.
		if (param.prefectureData != null)
		{	
			_prefectureName.text = param.prefectureData.name;
		}
	}

}
