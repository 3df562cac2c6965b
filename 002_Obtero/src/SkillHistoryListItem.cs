/*
 * Holds one skill row in the history list. Awake clones the row's own skill icon. SetUp fills that
 * icon with the skill and its weather, and makes sure dragging the icon scrolls the list.
 */
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class SkillHistoryListItem : ListItemBase
{
	[SerializeField]
	private SkillIcon _skillIconPrefab;

	private SkillIcon _skillIcon;

	public SkillIcon skillIcon => _skillIcon;

	public override void Awake()
	{
		base.Awake();
		// Cloning happens in Awake, so the icon exists before SetUp or the skillIcon property is
		// used.
		_skillIcon = ObjectUtil.CloneGameObject(_skillIconPrefab, base.transform);
	}

	public void SetUp(int skillId, Obtero.Const.WeatherAttribute weatherAttribute)
	{
		_skillIcon.SetData(skillId, true, false, weatherAttribute);
		UIDragScrollView uIDragScrollView = _skillIcon.gameObject.GetComponent<UIDragScrollView>();
		// The component is added only once, so calling SetUp again on the same row does not stack
		// duplicates.
		if (uIDragScrollView == null)
		{
			_skillIcon.gameObject.AddComponent<UIDragScrollView>();
		}
	}
}
