/*
 * Fills one row of a skill book series list from the master data found by the id in its Param.
 * SetUp names the GameObject and shows one star per grade. It also sets the player-type, name and
 * optional personality sprites; if no series matches the id, only the object name changes.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Common;

public class CutieSkillBookSeriesItem : ListItemBase
{
	[SerializeField]
	private UISprite[] _stars;
	
	[SerializeField]
	private UISprite _playerTypeIcon;
	
	[SerializeField]
	private ShirinkWidthLabel _name;

	[SerializeField]
	private UISprite _personalityIcon;

	public override void SetUp(ListItemParam listItamParam)
	{
		base.SetUp(listItamParam);
		// Anything other than CutieSkillBookSeriesItem.Param throws InvalidCastException here.
		var param = (Param)listItamParam;

		int id = param.id;
		this.gameObject.name = param.objectName;

		SkillBookSeriesData data = MasterDataManager.GetSkillBookSeries(id);
		if (data != null)
		{
			for (int i = 0; i < this._stars.Length; i++)
			{
				// Stars below the grade are shown, so grade 3 with five star sprites shows the
				// first three.
				this._stars[i].gameObject.SetActive(i < data.grade);
			}
			// The sprite name ends in the player type's enum name in lower case.
			this._playerTypeIcon.spriteName = "icon_skill_player_type_" + data.playerType.ToString().ToLower();
			this._playerTypeIcon.MakePixelPerfect();
			this._name.text = data.name;

			if (this._personalityIcon != null)
			{
				this._personalityIcon.spriteName = "personality_" + data.personalityId;
				this._personalityIcon.MakePixelPerfect();
			}
		}
	}

	public class Param : ListItemParam
	{
		public int id;
		public string objectName;

		public Param(int id, string objectName) : base(null, null, null)
		{
			this.id = id;
			this.objectName = objectName;
		}
	}
}
