using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

/// <summary>
/// The balloon of a mini-game that lists the bonuses now in force (team cheer, game item, fierce
/// fighting cheer, chance amulet), each with its rate; a bonus at rate 1 or below is not shown.
/// Each bonus can fly its rate to the score.
/// </summary>
public class MiniGameBonusBalloon : Beltelio.Scene.BaseScript
{
	[SerializeField] private MiniGameCheer _cheer;
	[SerializeField] private MiniGameGameItemEffect _itemEffect;
	[SerializeField] private MiniGameBonusItemBase _eventBonus;
	[SerializeField] private MiniGameBonusItemBase _fierceFightingBonus;
	[SerializeField] private MiniGameBonusItemBase _chanceAmulet;
	[SerializeField] private UITable _table;
	[SerializeField] private PopObject _pop;

	public MiniGameCheer cheer { get { return _cheer; } }
	public MiniGameGameItemEffect itemEffect { get { return _itemEffect; } }
	public MiniGameBonusItemBase eventBonus { get { return _eventBonus; } }
	public MiniGameBonusItemBase fierceFightingBonus { get { return _fierceFightingBonus; } }
	public MiniGameBonusItemBase chanceAmulet { get { return _chanceAmulet; } }

	public void Setup()
	{
		MiniGameState state = MiniGameHelper.GetMiniGameState();

		float cheerRatio = state.HasEventCheer() ? state.teamEventCheer.ratio : 1f;
		SetupItem(_cheer, cheerRatio);

		float itemRatio = state.miniGame.itemRatio;
		if (itemRatio > 1f)
		{
			_itemEffect.gameObject.SetActive(true);
			_itemEffect.Setup(itemRatio, state.miniGame.itemData);
		}
		else
		{
			_itemEffect.gameObject.SetActive(false);
		}

		TeamEventCheerDetailData fierceFighting = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventFierceFighting);
		SetupItem(_fierceFightingBonus, fierceFighting != null ? fierceFighting.ratio : 1f);

		SetupItem(_chanceAmulet, state.GetChanceAmuletBonus());

		// The event's own bonus has no rate of its own here; it stays hidden.
		if (_eventBonus != null)
		{
			_eventBonus.gameObject.SetActive(false);
		}

		_table.Reposition();
	}

	private static void SetupItem(MiniGameBonusItemBase item, float ratio)
	{
		if (item == null)
		{
			return;
		}
		bool isShow = ratio > 1f;
		item.gameObject.SetActive(isShow);
		if (isShow)
		{
			item.Setup(ratio);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		_pop.changeActive = false;
		_pop.PopUp();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
