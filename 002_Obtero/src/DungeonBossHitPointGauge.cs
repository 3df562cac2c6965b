/*
 * Drives the boss HP bar. Setup sets a single gauge color, shows the boss name and seeds the base
 * gauge with current HP, using maxHp as both the maximum and the damage base. SlideIn and SlideOut
 * move the panel. Every Add shakes the panel before the base tween runs.
 */
using System.Collections.Generic;

using Beltelio;

using Obtero.Models.Data;
using Obtero.Models.State;

using UnityEngine;

using Beltelio.Util;


/// <summary>
/// ダンジョンボスのHPゲージ
/// </summary>
public class DungeonBossHitPointGauge : MiniGameHitPointMultiLayerGauge
{
	[HeaderAttribute("Dungeon Boss")]
	
	[SerializeField]
	protected UILabel _nameLabel;

	[SerializeField]
	protected SlideInOutObject _slide;

	[SerializeField]
	protected MotionObject _motion;

	public void Setup(int currentHp, int maxHp, string bossName)
	{ 
		_gaugeColors = new List<Color>{ColorUtil.HexToColor("ffcc00")};
		//名前の設定
		if (_nameLabel != null)
		{
			_nameLabel.text = bossName;
		}

		//ダメージベースの設定
		Setup(currentHp, maxHp, maxHp);
	}

	public void SlideIn()
	{
		_slide.gameObject.SetActive(true);
		// _motion is set up only after the slide-in completes, not when the slide starts.
		_slide.SlideIn(false, () => {
			_motion.Setup();	
		});
	}

	public void SlideOut(OnCompleteDelegate callback = null)
	{
		_slide.SlideOut(false, () => {
			if (callback != null)
			{
				callback();
			}
		});
	}

	public override Holoville.HOTween.Tweener Add(long addPoint, float time = 0.4f, OnCompleteDelegate onComplete = null)
	{
		_motion.Shake(20f);
		return base.Add(addPoint, time, onComplete);
	}
}
