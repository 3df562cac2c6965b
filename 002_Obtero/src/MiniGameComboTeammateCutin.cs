/*
 * Borrows existing teammate avatars for a sliding cut-in panel and returns them afterwards. Setup
 * records each avatar's parent, local position, scale and depth widget, and starts the panel slid
 * out. Show reparents the avatars into the panel's slots and slides it in, Cheer switches them to
 * a joy animation, and Hide slides the panel out. Reset puts every avatar back as recorded. Setup
 * must run first, because the other methods read the list it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class MiniGameComboTeammateCutin : BaseScript
{
	[SerializeField]
	private Transform[]					_teammateContainer = null;

	[SerializeField]
	private SlideInOutObject				_slide = null;
	
	[SerializeField]
	private BaseAvatarAnimation.Direction	_direction;

	[SerializeField]
	private UIWidget						_deptchTarget = null;
	
	/// <summary>
	/// Index i ties each avatar to entry i of the original* lists below and to slot i of
	/// _teammateContainer.
	/// </summary>
	private List<PlayerAvatarAnimation>		_teammates = null;

	private List<Transform>					_originalParents = null;
	private List<Vector3>					_originalPosition = null;
	private List<Vector3>					_originalScale = null;
	private List<UIWidget>					_originalDepthTarget = null;
	
	public void Setup(List<PlayerAvatarAnimation> avatarList)
	{
		_teammates = avatarList;
		if (_teammates.Count > 0)
		{
			_originalParents = new List<Transform>();
			_originalPosition = new List<Vector3>();
			_originalScale = new List<Vector3>();
			_originalDepthTarget = new List<UIWidget>();
			
			for (int i = 0; i < _teammates.Count; ++i)
			{
				PlayerAvatarAnimation avatar = _teammates[i];
				
				_originalParents.Add(avatar.transform.parent);
				_originalPosition.Add(avatar.transform.localPosition);
				_originalScale.Add(avatar.transform.localScale);
				_originalDepthTarget.Add(avatar.renderQueueAdjuster.targetWidget);
			}
		}
		
		_slide.SlideOut(true, null);
	}
	
	public void Show()
	{
		if (_teammates.Count > 0)
		{
			for (int i = 0; i < _teammates.Count; ++i)
			{
				PlayerAvatarAnimation avatar = _teammates[i];
				// There must be at least as many container slots as teammates, because avatar i
				// goes into slot i.
				avatar.transform.parent = _teammateContainer[i].transform;
				avatar.transform.localPosition = Vector3.zero;
				avatar.transform.localScale = Vector3.one;
				avatar.renderQueueAdjuster.targetWidget = _deptchTarget;
				avatar.Play(PlayerAvatarAnimation.AnimationName.Stand, _direction);
			}
			
			_slide.SlideIn(false, null);
		}
	}
	
	public void Cheer()
	{
		foreach (PlayerAvatarAnimation avatar in _teammates)
		{
			avatar.Play(PlayerAvatarAnimation.AnimationName.Joy, _direction);
			// A random start point in the clip keeps the avatars from moving in step.
			avatar.GotoTime(Random.Range(0.1f, 0.9f));
		}
	}
	
	public void Hide()
	{
		if (_teammates.Count > 0)
		{
			_slide.SlideOut(false, null);
		}
	}

	public void Reset()
	{
		if (_teammates.Count > 0)
		{
			for (int i = 0; i < _teammates.Count; ++i)
			{
				PlayerAvatarAnimation avatar = _teammates[i];
				avatar.transform.parent = _originalParents[i];
				avatar.transform.localPosition = _originalPosition[i];
				avatar.transform.localScale = _originalScale[i];
				avatar.renderQueueAdjuster.targetWidget = _originalDepthTarget[i];
			}
		}
	}
}
