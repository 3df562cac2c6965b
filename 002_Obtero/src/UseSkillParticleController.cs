using System.Collections.Generic;
using Beltelio.Util;
using UnityEngine;

/// <summary>
/// The particles of the skill use effect: each skill level gives them a colour, an alpha and a size
/// (levelSetings, handed over by UseSkillEffect).
/// </summary>
public class UseSkillParticleController : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _particle;

	public List<UseSkillEffect.LevelSetting> levelSetings = new List<UseSkillEffect.LevelSetting>();

	public void Play(int index)
	{
		gameObject.SetActive(true);
		if (levelSetings.Count > 0)
		{
			var setting = levelSetings[Mathf.Clamp(index, 0, levelSetings.Count - 1)];
			Color color = ColorUtil.HexToColor(setting.colorCode);
			color.a = setting.alpha;
			_particle.startColor = color;
			transform.localScale = setting.scale;
		}
		_particle.Stop();
		_particle.Play();
	}
}
