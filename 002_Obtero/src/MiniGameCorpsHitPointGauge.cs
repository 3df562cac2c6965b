/*
 * Extends the hit point gauge with raid details read from the current corps state: a boss
 * countdown and an icon for a special enemy type. Each is updated only when its widget is
 * assigned.
 */
using Obtero.Models.State;
using Obtero.Models.Data;

using UnityEngine;
using Beltelio;

public class MiniGameCorpsHitPointGauge : MiniGameHitPointGauge 
{
	[SerializeField]
	private MiniGameBossRemainTime _bossRemainTime;
	[SerializeField]
	private UISprite _rareZakoIcon;

	public override void Setup()
	{
		base.Setup();
		CorpsState corpsState = CorpsLogic.GetState();
		if(_bossRemainTime != null)
		{
			TeamCorpsRaidEnemyData enemyData = corpsState.corpsInfo.teamCorpsRaidEnemy;
			// Stays null for non-boss enemies, so the countdown is shown without an expiry time.
			System.DateTime? expiredAt = null;
			if(enemyData.IsBoss())
			{
				expiredAt = enemyData.expiredAt;
			}
			_bossRemainTime.Show(expiredAt, null);
		}

		if(_rareZakoIcon != null)
		{
			CorpsEnemySpecialityData speciality = corpsState.corpsInfo.teamCorpsRaidEnemy.specialityData;
			if(speciality != null)
			{
				_rareZakoIcon.gameObject.SetActive(true);
				string rareZakoIconTexName = SpriteNameUtil.GetRareZakoIconName(speciality.type);

				// A speciality type that has no sprite name hides the icon instead of showing a
				// blank sprite.
				if( string.IsNullOrEmpty(rareZakoIconTexName) )
				{
					_rareZakoIcon.gameObject.SetActive(false);
				}
				else
				{
					_rareZakoIcon.gameObject.SetActive(true);
					_rareZakoIcon.spriteName = rareZakoIconTexName;
					_rareZakoIcon.MakePixelPerfect();
				}
			}
			else
			{
				_rareZakoIcon.gameObject.SetActive(false);
			}
		}
	}
}
