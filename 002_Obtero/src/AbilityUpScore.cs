/*
 * Turns a gauge percent in the 0 to 1 range into a result rank and point score, then adds a
 * pair-training bonus. Normal mode has four bands split at 0.4, 0.7 and 0.9. Inside a band the
 * score is interpolated from the band's lower score toward its upper score, so the scores meet at
 * each split. Band mode is a single scale from niceScore to excellentScore.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 成功率からスコアを計算する
/// </summary>
public class AbilityUpScore
{
	/// <summary>
	/// 大成功の割合
	/// </summary>
	public static readonly float excellentSplit = 0.9f;
	/// <summary>
	/// 成功の割合
	/// </summary>
	public static readonly float niceSplit = 0.7f;
	/// <summary>
	/// 失敗の割合
	/// </summary>
	public static readonly float goodSplit = 0.4f;

	public class AbilityUpScoreParam
	{
		public AbilityUpSceneBase.ResultType resultType;
		public int point;
		public int pairBonus;
	}
	/// <summary>
	/// Shared static field, but it is replaced with a new object on each call, so a returned result
	/// is never changed by a later call.
	/// </summary>
	private static AbilityUpScoreParam _param;

	/// <summary>
	/// abilityGauges needs at least four entries: the fail, good, nice and excellent scores, in
	/// that order.
	/// </summary>
	public static AbilityUpScoreParam GetScore(float percent, int[] abilityGauges, Obtero.Models.Data.PairTrainingPlayerData pairTrainingData, bool isBand)
	{
		float failScore = abilityGauges[0];
		float goodScore = abilityGauges[1];
		float niceScore = abilityGauges[2];
		float excellentScore = abilityGauges[3];

		_param = new AbilityUpScoreParam();

		// 通常の能力UP
		if (!isBand)
		{
			float diff;
			// The splits are strict, so exactly 0.9 falls into Nice and scores niceScore there.
			// Example with gauges [10, 20, 30, 40] at 0.95: diff = 0.05 / 0.1 = 0.5, addition =
			// round(0.5 * 10) = 5, point = 35.
			if (percent > excellentSplit)	// 大成功
			{
				_param.resultType = AbilityUpSceneBase.ResultType.Excellent;
				// 範囲内における相対距離を求める
				diff = (percent - excellentSplit) / (1f - excellentSplit);
				// 最大値との差分を求め、範囲内の相対距離を掛けることで、どのくらいの値が加算されているか
				var addition = Mathf.RoundToInt(diff * (excellentScore - niceScore));
				// 求めたものをひとつ下のレンジに足すことで最終的な数値を求める
				_param.point = addition + (int)niceScore;
			}
			else if (percent > niceSplit)	// 成功
			{
				_param.resultType = AbilityUpSceneBase.ResultType.Nice;
				// 範囲内における相対距離を求める
				diff = (percent - niceSplit) / (excellentSplit - niceSplit);
				// 最大値との差分を求め、範囲内の相対距離を掛けることで、どのくらいの値が加算されているか
				var addition = Mathf.RoundToInt(diff * (niceScore - goodScore));
				// 求めたものをひとつ下のレンジに足すことで最終的な数値を求める
				_param.point = addition + (int)goodScore;
			}
			else if (percent > goodSplit)	// 失敗
			{
				_param.resultType = AbilityUpSceneBase.ResultType.Good;
				// 範囲内における相対距離を求める
				diff = (percent - goodSplit) / (niceSplit - goodSplit);
				// 最大値との差分を求め、範囲内の相対距離を掛けることで、どのくらいの値が加算されているか
				var addition = Mathf.RoundToInt(diff * (goodScore - failScore));
				// 求めたものをひとつ下のレンジに足すことで最終的な数値を求める
				_param.point = addition + (int)failScore;
			}
			else	// 大失敗
			{
				// Example with failScore 10 at 0.2: diff = 0.5, add = (int)(0.5 * 5) = 2, point =
				// 2 + 5 = 7. The score ranges from half of failScore up to failScore.
				_param.resultType = AbilityUpSceneBase.ResultType.Bad;
				// そのレンジにおける割合を求める
				diff = percent / goodSplit;
				// おすすめの半分の位置で固定スコアじゃ面白くないので割合に応じて加算する
				int add = (int)(diff * (failScore / 2f));
				// おすすめの半分の位置から割合分加算する
				_param.point = add + (int)(failScore / 2);
			}
		}
		else
		{
			// Example with gauges [10, 20, 30, 40] at 0.5: round(0.5 * 10) + 30 = 35.
			_param.resultType = AbilityUpSceneBase.ResultType.Band;
			// 最大値との差分を求め、範囲内の相対距離を掛けることで、どのくらいの値が加算されているか
			var addition = Mathf.RoundToInt(percent * (excellentScore - niceScore));
			// 求めたものをひとつ下のレンジに足すことで最終的な数値を求める
			_param.point = addition + (int)niceScore;
		}

		int pairBonus = 0;
		// ペア
		if (pairTrainingData != null)
		{
			// abilityGaugePercent is read as a percentage above 100. For example, 120 gives 0.2,
			// and a 35-point result gives a bonus of ceil(7) = 7.
			float pairPercent = (pairTrainingData.abilityGaugePercent - 100) / 100f;
			pairBonus = Mathf.CeilToInt(_param.point * pairPercent);
			// Whenever pair data exists the bonus is at least 1, including when
			// abilityGaugePercent is 100 or less.
			pairBonus = pairBonus > 0 ? pairBonus : 1;
		}

		_param.pairBonus = pairBonus;
		return _param;
	}
}
