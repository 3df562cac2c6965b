/// <summary>
/// ページングイベントセクション表示用
/// マスタデータ削減用遅延ロードデータ: DuelGameWinnerIncentiveData
/// 
/// </summary>
public class EventDuelGameRewardSection : Obtero.Models.Data.EventSectionBase
{
	private Obtero.Models.Data.DuelGameWinnerIncentiveData _incentive;
	public Obtero.Models.Data.DuelGameWinnerIncentiveData incentive => _incentive;

	/// <summary>
	/// Last level this section covers. It is 0 when no later level set it, which is the case for
	/// the last level in GetEventSections.
	/// </summary>
	public int maxNpcTeamLevel { get; set; }

	public override long GetPoint()
	{
		return _incentive.npcTeamLevel;
	}

	public override string GetName()
	{
		// Equal bounds or a max of 0 give the single-level title, and a larger max gives a range.
		// Level 5 with max 9 shows 5 and 9; level 10 with max 0 shows only 10.
		if (maxNpcTeamLevel == _incentive.npcTeamLevel)
		{
			return string.Format(Localization.instance.Get("duel_game_reward_section_single_format"), _incentive.npcTeamLevel);
		}
		if (maxNpcTeamLevel > 0)
		{
			return string.Format(Localization.instance.Get("duel_game_reward_section_format"), _incentive.npcTeamLevel, maxNpcTeamLevel);
		}

		return string.Format(Localization.instance.Get("duel_game_reward_section_single_format"), _incentive.npcTeamLevel);
	}

	//使うデータのみ乗せ替えて入れる
	public void SetIncentiveData(Obtero.Models.Data.DuelGameWinnerIncentiveData incentive)
	{
		_incentive = incentive;

		//最低限必要なパラメータをマスタから取ってくる
		this.id = incentive.id;
		this.eventId = incentive.eventId;
		// Reset so a reused section starts without an upper bound.
		maxNpcTeamLevel = 0;
	}
}
