/*
 * Scrolls background images left for a set time. Setup takes the speed and lays out the images.
 * StartScroll arms a timer, and each fixed step moves every image by speed times fixedDeltaTime
 * until the timer runs out. When an image crosses _borderX, a Loop image jumps forward by the
 * strip's total width, a Once image is hidden and a Common image keeps moving.
 */
using System.Collections.Generic;

using UnityEngine;

public class DungeonImageScroll : MonoBehaviour
{
	public enum SpeedType
	{
		ForeGround,
		MiddleGround,
		Avatar
	}
	enum ScrollType
	{
		Loop,
		Once,
		Common
	}

	/// <summary>
	/// ループの始点
	/// </summary>
	[SerializeField]
	float _borderX;

	/// <summary>
	/// 背景1枚の移動距離
	/// </summary>
	[SerializeField]
	float _moveDistance;

	/// <summary>
	/// スクロールスピード
	/// </summary>
	float _scrollSpeed;

	/// <summary>
	/// 背景の総長さ
	/// </summary>
	float _totalWidth;

	/// <summary>
	/// スクロールしているか
	/// </summary>
	bool _canScroll = false;

	/// <summary>
	/// スクロール時間計測
	/// </summary>
	float _scrollTimer = 0f;

	/// <summary>
	/// スクロール最大時間
	/// </summary>
	float _scrollTime;

	/// <summary>
	/// スクロールのタイプ
	/// </summary>
	[SerializeField]
	ScrollType _scrollType = ScrollType.Common;

	/// <summary>
	/// 背景の画像のリスト
	/// </summary>
	[SerializeField]
	List<Transform> _imageList = new List<Transform>();

	public SpeedType speedType = SpeedType.MiddleGround;

	public float scrollSpeed { get { return _scrollSpeed; } }
	public float borderX { get { return _borderX; } }

	public void Setup(float scrollSpeed = -1)
	{
		// An empty list disables the component, so FixedUpdate stops running.
		if (_imageList.Count <= 0)
		{
			Debug.LogWarning("No child image: " + name, gameObject);
			enabled = false;
			return;
		}
		// A zero or negative speed (the default -1) keeps the previous value, which starts at 0.
		if (scrollSpeed > 0)
		{
			_scrollSpeed = scrollSpeed;
		}
		ResetPosition();
		_canScroll = false;
	}

	public void ResetPosition()
	{
		if (_scrollType == ScrollType.Loop)
		{
			_totalWidth = 0f;
			for (int i = 0; i < _imageList.Count; i++)
			{
				if (_imageList[i] == null)
					continue;
				var pos = _imageList[i].localPosition;
				pos.x = _totalWidth;
				_imageList[i].localPosition = pos;
				// Each step is one unit less than _moveDistance, so neighbouring images overlap
				// slightly. With 3 images and a distance of 500, they sit at 0, 499 and 998, and
				// _totalWidth becomes 1497.
				_totalWidth += _moveDistance - 1;
			}
		}
		else
		{
			for(int i = 0; i < _imageList.Count; i++)
			{
				// The other scroll types stack every image at the origin.
				_imageList[i].localPosition = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// running timeだけスクロールする
	/// </summary>
	public void StartScroll(float runningTime)
	{
		_scrollTime = runningTime;
		_scrollTimer = 0f;
		_canScroll = true;
	}

	public void StopScroll()
	{
		_canScroll = false;
	}

	void FixedUpdate()
	{
		if (_canScroll)
		{
			_scrollTimer += Time.fixedDeltaTime;
			// Scrolling ends on the first step at or after runningTime, and that step moves
			// nothing.
			if (_scrollTimer >= _scrollTime)
			{
				_canScroll = false;
				return;
			}
			
			for(int i = 0; i < _imageList.Count; i ++)
			{
				ScrollToLeft(_imageList[i]);
			}
		}
	}

	void ScrollToLeft(Transform trans)
	{
		var pos = trans.localPosition;
		pos += new Vector3(-_scrollSpeed * Time.fixedDeltaTime, 0f, 0f);
		if (pos.x <= _borderX)
		{
			switch (_scrollType)
			{
				case ScrollType.Once:
					trans.gameObject.SetActive(false);
					return;
				case ScrollType.Loop:
					// Puts the image behind the others: with a width of 1497 and a border of 0, an
					// image at -5 moves to 1492.
					pos.x += _totalWidth;
					break;
				default:
					break;
			}
		}
		trans.localPosition = pos;
	}
}
