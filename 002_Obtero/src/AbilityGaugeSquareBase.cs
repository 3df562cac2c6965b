/*
 * Shared limit checks for ability squares: they decide whether a gauge may still rise and, if not,
 * which talk to play. IsMaxRankOrAbility tests the limits in a fixed order and returns the story
 * of the first one that applies.
 */
using UnityEngine;

using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

using Beltelio;

public class AbilityGaugeSquareBase : RuntimeSquareBase {
	
	protected bool IsMaxRankOrAbility( AbilityType abilityType, out StoryData story )
	{
		var state = PracticeServiceGenerated.New().GetState();
		var player = state.player;
		
		// 合計値が上限だったら
		var total_ability = state.GetCurrentTotalAbility();
		// Order matters: a total at both the player maximum and the league cap gets the
		// maximum-total talk, because the first matching check returns.
		if( total_ability >= state.GetPlayerMaxTotalAbility() ){
			story = GetTotalAbilityMaxSerif();
			return true;
		}
		
		// 昇格ロック中で
		// 合計値がロックされている合計値以上だったら
		if( player.IsLockGrowth() && total_ability >= player.GetGrowthLockLeague().maxTotalAbility ){
			story = state.growthLockMaxTotalAbilityStory;
			return true;
		}
		
		// 合計値がリーグキャップを超えていたら
		if( total_ability >= state.capLeagueTotalAbility ){
			story = state.capLeagueTotalAbilityStory;
			return true;
		}
		
		// 現在の値が現在獲得可能な最大値より大きかったら
		var ability = state.GetAbility( abilityType );
		// The per-ability checks run only when none of the total checks matched.
		if( ability >= state.GetUpperAbility( abilityType ) ){
			story = GetAbilityGaugeUpperSerif();
			return true;
		}
		
		// 現在の値が最大値より大きかったら
		if( ability >= state.GetUpperCapAbility( abilityType ) ){
			story = state.capAbilityStory;
			return true;
		}
		
		// Null story with false means the roulette may run.
		story = null;
		return false;
	}

	/// <summary>
	/// 現在の合計値が最大値になっている場合の喋り
	/// </summary>
	protected StoryData GetTotalAbilityMaxSerif()
	{
		var state = PracticeServiceGenerated.New().GetState();

		// Random.Range with ints excludes the upper bound, so the index runs from 0 to Count minus
		// 1.
		var rand = Random.Range( 0, state.maxTotalAbilityStories.Count );
		var storyGroup = state.maxTotalAbilityStories[rand];

		return storyGroup;
	}

	/// <summary>
	/// 現在の値が上昇可能な限界値になっている場合の喋り
	/// </summary>
	protected StoryData GetAbilityGaugeUpperSerif()
	{
		var state = PracticeServiceGenerated.New().GetState();

		var rand = Random.Range( 0, state.upperAbilityStories.Count );
		var storyGroup = state.upperAbilityStories[rand];

		return storyGroup;
	}
}
