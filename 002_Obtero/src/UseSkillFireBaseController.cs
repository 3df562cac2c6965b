using System.Collections.Generic;
using Beltelio.Util;
using UnityEngine;

/// <summary>
/// The fire at the foot of the skill use effect: each skill level gives it a colour, an alpha and
/// a size (levelSetings, handed over by UseSkillEffect).
/// </summary>
public class UseSkillFireBaseController : UseSkillLevelEffectController
{
	[SerializeField]
	private UIWidget[] _widgets = new UIWidget[0];

	public List<UseSkillEffect.LevelSetting> levelSetings = new List<UseSkillEffect.LevelSetting>();

	public override void Play(int index)
	{
		if (levelSetings.Count > 0)
		{
			var setting = levelSetings[Mathf.Clamp(index, 0, levelSetings.Count - 1)];
			Color color = ColorUtil.HexToColor(setting.colorCode);
			color.a = setting.alpha;
			foreach (UIWidget widget in _widgets)
			{
				widget.color = color;
			}
			transform.localScale = setting.scale;
		}
		base.Play(index);
	}
}
