/*
 * Fills a fixed array of ball sprites in proportion to gacha odds. Setup sorts the entries from
 * highest grade to lowest and gives each nonzero entry a number of balls named by its grade. Slots
 * still left over take the lowest grade seen. _count is the write cursor that SetBall advances, so
 * slots are filled strictly in call order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;

/// <summary>
/// 確率玉の表出
/// </summary>
public class GachaBallSetter : BaseScript
{
	/// <summary>
	/// 画像のプレフィックス
	/// </summary>
	private readonly string _ballPrefix = "gacha_ball_";

	// 玉
	[SerializeField]
	UISprite[] _rankBalls;
	/// <summary>
	/// Number of slots claimed so far; it can exceed the array length, because SetBall adds the
	/// full amount.
	/// </summary>
	int _count;
	int _minGrade;

	/// <summary>
	/// 確率の情報から再セッティング
	/// </summary>
	public void Setup(List<GachaOddsData> ballOddsData)
	{
		_count = 0;

		// ソートする
		ballOddsData.Sort((a, b) =>
		                  {
			// Descending grade order, so higher grades take the first slots.
			return b.gameItemGrade - a.gameItemGrade;
		});

		if (0 < ballOddsData.Count)
		{
			// 初期化用の比較変数
			_minGrade = ballOddsData[0].gameItemGrade;

			foreach (var oddsData in ballOddsData)
			{
				// 0%は出ないはずな項目があるので表現上からも無くしておく
				if (float.Parse(oddsData.percent, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					// A zero-percent entry gets no balls and is also left out of the lowest-grade
					// search.
					continue;
				}

				// 実数に変換する
				SetBall(PercentToBallAmount(oddsData.percent), oddsData.gameItemGrade);
	
				// 最低ランクを調査
				if (_minGrade > oddsData.gameItemGrade)
				{
					_minGrade = oddsData.gameItemGrade;
				}
			}
		}
		else
		{
			// 何も来なかったときのために初期化
			_minGrade = 1;
		}

		// 足りない分は予備の確率を足して30個にする
		// 初期化のため&配列数比較
		if (_rankBalls.Length - _count > 0)
		{
			// Example with 30 slots: 3.34% gives 1.002, which rounds to 1, and 96.66% gives
			// 28.998, which rounds to 29. That makes 30, so nothing is filled here.
			SetBall(_rankBalls.Length - _count, _minGrade);
		}
	}

	/// <summary>
	/// 指定ランクから順に実際にボールを作る
	/// </summary>
	private void SetBall(int amount, int rank)
	{
		// ループして指定個数追加する
		for(int i = _count; i < _count + amount; i++)
		{
			// 配列サイズチェックは必ず入れる。
			if (i >= _rankBalls.Length) {
				// Writes past the array end are dropped.
				break;
			}
			_rankBalls[i].spriteName = _ballPrefix + rank;
			_rankBalls[i].name = _ballPrefix + rank;
		}
		
		// Grows by the requested amount even when the loop stopped early.
		_count += amount;
		
	}

	/// <summary>
	/// パーセントをボールの実数に変換する
	/// itxtの数値はちゃんとは20%計算で合わない・・もしかしてノーマルだけ最高数有限ってことか・・・
	/// 1以下は1に切り上げる 参加人数4人で、SSRが3.34%の確率の場合、SSR = 0.0334 * 30 = 1.002 になるようにとの要望。
	/// </summary>
	private int PercentToBallAmount(string percent)
	{
		// パーセントから計算して
		var ballAmount = float.Parse(percent, System.Globalization.CultureInfo.InvariantCulture) * _rankBalls.Length * 0.01f;

		// 計算結果override
		return 1 < ballAmount ? Mathf.RoundToInt(ballAmount) : 1;
	}
}
