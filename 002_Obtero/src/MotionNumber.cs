/*
 * iTween.ValueTo drives the number: each step arrives by message name at NumberUpdate, which
 * truncates and writes it, and the finish reaches Complete, which runs the callback stored by the
 * last Change call.
 */
using UnityEngine;
using System;

/// <summary>
/// Shows an int on a sibling UILabel and can count it up or down through iTween.
/// </summary>
// The number's object carried the UILabel it writes.
[RequireComponent(typeof(UILabel))]
public class MotionNumber : MotionObject
{
	[SerializeField]
	private bool activeComma = false;

	private UILabel _label;
	public UILabel label
	{
		get
		{
			if(_label == null)
			{
				_label = GetComponent<UILabel>();
			}
			return _label;
		}
	}

	private int _number = 0;
	public int number
	{
		get { return _number; }
		set
		{
			_number = value;
			var text = _number.ToString();
			if(activeComma)
			{
				string commaText = string.Empty;
				// Builds the text from the right, putting a comma before every third digit; e.g.
				// 1234567 becomes 1,234,567.
				for(int i=0; i<text.Length; ++i)
				{
					if(i!=0 && i%3 == 0)
					{
						commaText = "," + commaText;	
					}
					commaText = text.Substring(text.Length-1-i, 1) + commaText;
				}
				text = commaText;
			}
			label.text = text;
		}
	}

	private Action callback;
	private int oldNum;
	
	public void ChangeInTime(int num, Action callback = null, float time = 0.5f)
	{
		// Only one callback is kept, so a new Change call replaces the pending one; when time sets
		// the duration the easing is linear.
		this.callback = callback;
		iTween.ValueTo(gameObject, iTween.Hash(
				                              "from", number,
				                              "to", num,
                                              "time",time,
                                              "easetype",iTween.EaseType.linear,
				                              "onupdate", "NumberUpdate",
				                              "onupdatetarget", gameObject,
				                              "oncomplete","Complete",
				                              "oncompletetarget",gameObject
				                              ));
	}
	
	public void ChangeInSpeed(int num, Action callback = null, float speed = 100.0f)
	{
		this.callback = callback;
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", number,
			"to", num,
			"speed",speed,
			"onupdate", "NumberUpdate",
			"onupdatetarget", gameObject,
			"oncomplete","Complete",
			"oncompletetarget",gameObject
			));
	}
	
	private void NumberUpdate(float val)
	{
		// The tween value is a float; the cast truncates toward zero, e.g. 12.9 shows as 12.
		number = (int)val;
	}
	
	void Complete()
	{
		if(callback != null)
		{
			callback();
		}
	}
}
