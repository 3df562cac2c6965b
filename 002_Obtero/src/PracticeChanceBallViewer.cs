/*
 * Shows a chance-ball counter panel. Setup writes the count and activates the object only for a
 * positive amount or when forced. Show slides the panel on screen and syncs the fixed-position
 * element. Hide slides the panel out only if it is active.
 */
using UnityEngine;
using Beltelio;

public class PracticeChanceBallViewer : MonoBehaviour {

	[SerializeField] NumberImage    _ballAmount;
	[SerializeField] SlideInOutObject _slideInOutScreen;
	[SerializeField] SlideInOutObject _slideInOutFixPos;

	public void Setup(int havingAmount, bool forceActive = false)
	{
		if(havingAmount > 0 || forceActive)
		{
			this.gameObject.SetActive(true);
			
			_ballAmount.SetNumber(havingAmount);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	public void Show(bool isImmediate, bool hasEventCheer, bool forceShow = false)
	{
		// Show uses the number shown on the counter, not a new argument, so a zero count keeps the
		// panel hidden unless forceShow is set.
		if(_ballAmount.number > 0 || forceShow)
		{
			this.gameObject.SetActive(true);
			FixPosition(true, hasEventCheer);
			
			_slideInOutScreen.SlideIn(isImmediate, null);
		}
	}
	
	public void Hide(bool isImmediate = false)
	{
		if(this.gameObject.activeSelf)
		{
			_slideInOutScreen.SlideOut(isImmediate, null);
		}
	}

	public void FixPosition(bool isImmediate,bool hasEventCheer)
	{
		// A missing fixed-position slider is allowed; the method then does nothing.
		if(_slideInOutFixPos==null)return;

		// イベント歓声のバーがいっぱいになったら固定ボール表示を外す
		if(hasEventCheer)
		{
			if(_slideInOutFixPos.isShow)
				_slideInOutFixPos.SlideOut(isImmediate, null);
		}
		else
		{
			// 応援バーに影響を無くなった表示していなかったら、固定ボール表示をする
			if(!_slideInOutFixPos.isShow)
				_slideInOutFixPos.SlideIn(isImmediate, null);
		}
	}
}
