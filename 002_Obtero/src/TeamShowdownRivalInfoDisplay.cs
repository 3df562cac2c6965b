/*
 * Shows one rival's slot label, level, name, name background, exp-up icon and HP gauge. The values
 * come from either player data or NPC data, and player data wins when both are given. Setup fills
 * every element and shows the gauge. UpdateHitPoint later moves the gauge to the current remaining
 * life.
 */
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownRivalInfoDisplay : BaseScript
{
	[SerializeField]
	private UISprite _position;
	[SerializeField]
	private UISprite _levelLabel;
	[SerializeField]
	private NumberImage _levelNumber;
	[SerializeField]
	private UILabel _name;

	[SerializeField]
	private UISprite _nameBg;

	[SerializeField]
	private GameObject _expUpIcon;

	[SerializeField]
	private MiniGameHitPointMultiLayerGauge _hpGauge;

	private readonly string _positionNamePrefix = "label_enemy_job_0";

	public void Setup(ShowdownOpponentData data, ShowdownNpcOpponentData npcIdData, int index, bool isNpcTeam)
	{
		if (data == null && npcIdData == null)
		{
			Debug.LogError("ShowdownOpponentData and ShowdownNpcOpponentData are  null");
			return;
		}

		// The slot index is zero-based, so index 0 gives the sprite label_enemy_job_01.
		_position.spriteName = _positionNamePrefix + (index + 1);
		_position.MakePixelPerfect();
		_nameBg.spriteName = isNpcTeam ? "bg_name_black" : "bg_name_blue";

		// The exp-up icon starts hidden on each setup.
		ShowExpUpIcon(false);

		if (data != null)
		{
			_levelNumber.number = data.showdownPlayerStatus.level;
			_name.text = data.name;
			// int.MaxValue stays as the third gauge value when master data has no strongest
			// opponent for this event and type.
			int strongestLife = int.MaxValue;
			var strongestOpponent = MasterDataManager.GetStrongestShowdownOpponent(data.eventId, data.type);
			if (strongestOpponent != null)
			{
				strongestLife = strongestOpponent.life;
			}
			var lv = data.GetLevelData();
			if (lv != null)
			{
				// The gauge gets remaining life, this level's max life and the strongest
				// opponent's life; without level data it keeps its previous values but is still
				// shown below.
				_hpGauge.Setup(data.remainLife, lv.life, strongestLife);
			}
		}
		else
		{
			_levelNumber.number = npcIdData.showdownPlayerStatus.level;
			_name.text = npcIdData.name;
			int strongestLife = int.MaxValue;
			var strongestOpponent = MasterDataManager.GetStrongestShowdownOpponent(npcIdData.eventId, npcIdData.type);
			if (strongestOpponent != null)
			{
				strongestLife = strongestOpponent.life;
			}
			var lv = npcIdData.GetLevelData();
			if (lv != null)
			{
				_hpGauge.Setup(npcIdData.remainLife, lv.life, strongestLife);
			}
		}
		ShowHpGauge();
	}

	public void UpdateHitPoint(ShowdownOpponentData data, ShowdownNpcOpponentData npcData, bool useAnimation = true)
	{
		ShowdownLevelData lv;
		if (data != null)
		{
			lv = data.GetLevelData();
		}
		else
		{
			lv = npcData.GetLevelData();
		}
	
		// Player data is preferred over NPC data here as well, matching Setup.
		if (lv != null)
		{
			if (data != null)
			{
				if (useAnimation)
				{
					_hpGauge.To(data.remainLife, 0.3f);
				}
				else
				{
					// Without animation, any running gauge tween is stopped first so it cannot
					// overwrite the value set next.
					_hpGauge.Stop();
					_hpGauge.currentPoint = data.remainLife;
				}
			}
			else
			{
				if (useAnimation)
				{
					_hpGauge.To(npcData.remainLife, 0.3f);
				}
				else
				{
					_hpGauge.Stop();
					_hpGauge.currentPoint = npcData.remainLife;
				}
			}
		}
		else
		{
			// Missing level data hides the gauge until ShowHpGauge or Setup shows it again.
			_hpGauge.gameObject.SetActive(false);
			Debug.LogError("ShowdownOpponentData.GetLevelData() return null. eventid: " + (data != null ? data.eventId : npcData.eventId));
		}
	}

	public void ShowExpUpIcon(bool isShow)
	{
		// The object is only touched when the requested state differs from the current one.
		if (isShow != _expUpIcon.activeSelf)
		{	
			_expUpIcon.SetActive(isShow);
		}
	}

	public void Show(bool isImmediate = false)
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowHpGauge()
	{
		_hpGauge.gameObject.SetActive(true);
	}

	public void HideHpGauge()
	{
		_hpGauge.gameObject.SetActive(false);
	}
}
