/*
 * Fills the base hit point gauge from the meteor boss in the current state: its name, remaining
 * and maximum life, and the expiry countdown when one is assigned. With no boss the name is empty
 * and life is 0, which takes the over-damage branch and shows a damage of 0.
 */
using Beltelio;
using Obtero.Models.State;

public class MeteorHitPointGauge : MiniGameHitPointGauge
{
	[UnityEngine.SerializeField]
	MiniGameBossRemainTime _bossRemainTime;

	Obtero.Models.Data.UserMeteorBossData _boss;

	protected override int GetLargestHitPoint ()
	{
		return _boss.maxLife;
	}

	public override void Setup()
	{
		string bossName = string.Empty;
		int bossLife = 0;

		var meteorState = MeteorLogic.GetState();
		var bossInfo = meteorState.meteorInfo.boss;
		_boss = bossInfo.userBoss;

		if (_boss != null)
		{
			if (_bossRemainTime != null)
			{
				_bossRemainTime.Show(_boss.expiredAt, null);
			}
			bossLife = _boss.remainLife;
			bossName = _boss.meteorBossData.name;
			maxPoint = _boss.maxLife;
			currentPoint = bossLife;
		}

		_motion.Setup();
		_nameLabel.text = bossName;
		_realPoint = bossLife;
		// Set again outside the boss check, so currentPoint is 0 when there is no boss.
		currentPoint = bossLife;

		// ゲージオーバー表現があって現在ポイントが0以下の場合
		if (_realPoint <= 0)
		{
			_overDamageTxt.gameObject.SetActive(true);
			_overDamagePointObject.gameObject.SetActive(true);
			// Negative remaining life is shown as a positive over-damage: remainLife -1200 shows
			// 1200 and empties the slider.
			long damage = System.Math.Abs(_realPoint);
			_overDamagePointObject.Setup(damage);
			_hpSlider.value = 0;
		}
		else
		{
			_overDamageTxt.gameObject.SetActive(false);
			_overDamagePointObject.gameObject.SetActive(false);
		}

		SetSlowGaugeValue(_hpSlider.value);
	}

}
