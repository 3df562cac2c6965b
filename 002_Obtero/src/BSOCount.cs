/*
 * Shows ball, strike and out counts as rows of sprites: each Set method stores the count in its
 * property, then shows the first count sprites of its list and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ストライク / ボール / アウト カウント
/// </summary>
public class BSOCount : MonoBehaviour
{
	[SerializeField]
	private List<UISprite> _ballCount;

	[SerializeField]
	private List<UISprite> _strikeCount;

	[SerializeField]
	private List<UISprite> _outCount;

	/// <summary>
	/// Setting these properties directly does not change any sprite; only the Set methods do.
	/// </summary>
	public int ballCount { get; set; }

	public int strikeCount { get; set; }

	public int outCount { get; set; }

	/// <summary>
	/// カウントを更新する
	/// </summary>
	public void SetBallCount(int count)
	{
		this.ballCount = count;
		int index = 0;
		foreach (UISprite ball in _ballCount)
		{
			// index++ compares before incrementing, so count 2 over three sprites shows the first
			// two; zero or negative hides all, and a count above the list length shows all while
			// the property keeps the raw value.
			ball.gameObject.SetActive((index++) < count);
		}
	}

	/// <summary>
	/// カウントを更新する
	/// </summary>
	public void SetStrikeCount(int count)
	{
		this.strikeCount = count;
		int index = 0;
		foreach (UISprite strike in _strikeCount)
		{
			strike.gameObject.SetActive((index++) < count);
		}
	}

	/// <summary>
	/// カウントを更新する
	/// </summary>
	public void SetOutCount(int count)
	{
		this.outCount = count;
		int index = 0;
		foreach (UISprite outnum in _outCount)
		{
			outnum.gameObject.SetActive((index++) < count);
		}
	}
}
