/*
 * Shows a speech balloon with a member's phrase above that member's avatar, sizing it to the text,
 * keeping it inside the -320..320 horizontal range and popping it in with a tween. SetUp redoes
 * all layout and animation on every call. Close only hides the balloon root, so a later SetUp
 * shows it again.
 */
using UnityEngine;

public class TeamMemberSyllable : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private GameObject _memberSyllable;
	[SerializeField]
	private UISprite _syllableBalloon;
	[SerializeField]
	private UILabel _syllable;
	[SerializeField]
	private GameObject _editIcon;
	/// <summary>ポップ</summary>
	private Holoville.HOTween.Tweener _tweener;
	
	/// <summary>吹き出しの高さ</summary>
	private readonly float _syllableYDistance = 145;
	/// <summary>鉛筆アイコンの一辺の長さ</summary>
	private readonly int _iconWidth = 36;
	/// <summary>吹き出しの左右の余白</summary>
	private readonly int _balloonSideSpace = 30;
	/// <summary>画面の右端</summary>
	private readonly int _screenRight = 320;
	/// <summary>画面の左端</summary>
	private readonly int _screenLeft = -320;
	/// <summary>合言葉のMaxWidth</summary>
	private readonly int _maxSyllableLabelWidth = 234;
	/// <summary>ポップ時間</summary>
	private readonly float _durationOutBack = 0.3f;
	
	/// <summary>
	/// セットアップ
	/// </summary>
	public void SetUp(MemberAvatar member)
	{
		var isPlayer = member.memberData.id == Obtero.Models.Data.MyUserData.Instance.mainPlayer.id;
		var memberLocalPosition = member.gameObject.transform.localPosition;
		transform.localPosition = new Vector3(memberLocalPosition.x, memberLocalPosition.y + _syllableYDistance, memberLocalPosition.z);
		_memberSyllable.transform.localPosition = Vector3.zero;
		_editIcon.SetActive(isPlayer);
		_syllable.text = member.memberData.syllable;
		
		// The label is first measured at its natural one-line width. If that reaches 234, it is
		// fixed at 234 and wraps by growing in height instead.
		_syllable.overflowMethod = UILabel.Overflow.ResizeFreely;
		_syllable.MakePixelPerfect();
		if(_syllable.width >= _maxSyllableLabelWidth)
		{
			_syllable.overflowMethod = UILabel.Overflow.ResizeHeight;
			_syllable.width = _maxSyllableLabelWidth;
			_syllable.MakePixelPerfect();
		}
		
		// Balloon width is the label plus 30 on each side, plus 46 when the pencil icon is shown.
		// For example, a 100-wide label with the icon gives 100 + 60 + 46 = 206.
		var width = _syllable.width + _balloonSideSpace * 2;
		if(_editIcon.activeSelf)
		{
			width += _iconWidth + 10;
		}
		_syllableBalloon.width = width;
		
		// Shifts the balloon back inside the -320..320 range when half its width would cross an
		// edge. For example, member x = 250 and width 200 give 250 + 100 = 350 > 320, so the
		// balloon moves to x = -30. The integer halves drop odd remainders.
		if(memberLocalPosition.x + _syllableBalloon.width / 2 > _screenRight)
		{
			_syllableBalloon.gameObject.transform.localPosition = new Vector3(_screenRight - (memberLocalPosition.x + _syllableBalloon.width / 2), 0f, 0f);
		}
		else if(memberLocalPosition.x - _syllableBalloon.width / 2 < _screenLeft)
		{
			_syllableBalloon.gameObject.transform.localPosition = new Vector3(_screenLeft - (memberLocalPosition.x - _syllableBalloon.width / 2), 0f, 0f);
		}
		else
		{
			_syllableBalloon.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		
		_syllable.gameObject.transform.localPosition = new Vector3(-(width / 2 - _balloonSideSpace), -3, 0);
		if(isPlayer)
		{
			_editIcon.transform.localPosition = new Vector3(width / 2 - _iconWidth - _balloonSideSpace, 0, 0);
		}
		_memberSyllable.SetActive(true);
		var toPosition = new Vector3(0, -30, 0);
		// Finishing any earlier pop first keeps it from fighting the new one. From animates from
		// 30 units below back to the zero position set above.
		if(_tweener != null)
		{
			_tweener.Complete();
		}
		_tweener = Holoville.HOTween.HOTween.From(_memberSyllable.transform, _durationOutBack, new Holoville.HOTween.TweenParms().Prop("localPosition", toPosition).Ease(Holoville.HOTween.EaseType.EaseOutBack));
	}
	
	/// <summary>
	/// 吹き出しを閉じる
	/// </summary>
	public void Close()
	{
		_memberSyllable.SetActive(false);
	}
}
