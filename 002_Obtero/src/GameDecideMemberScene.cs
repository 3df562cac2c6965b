using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The starting members' announcement before a game: the members come on one after another, each
/// with their face from the avatar face atlas, and then the scene reports that it has finished (the
/// opener decides where to go and removes it). A tap skips to the end.
/// </summary>
public class GameDecideMemberScene : SceneRoot
{
	public class Param
	{
		public UIAtlas avatarFaceAtlas;
		public List<PlayerAvatarAnimation> members;
		public Action onComplete;

		public Param(UIAtlas avatarFaceAtlas, List<PlayerAvatarAnimation> members, Action onComplete)
		{
			this.avatarFaceAtlas = avatarFaceAtlas;
			this.members = members;
			this.onComplete = onComplete;
		}
	}

	[SerializeField]
	private UISprite _faceSprite;

	[SerializeField]
	private UILabel _orderLabel;

	[SerializeField]
	private float _memberTime = 0.3f;

	[SerializeField]
	private float _endWait = 1.0f;

	private Param _param;
	private int _shownCount;
	private bool _isComplete;

	/// <summary>How many members have come on so far.</summary>
	public int shownCount
	{
		get { return _shownCount; }
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		_param = sceneParam as Param;
		_shownCount = 0;
		_isComplete = false;
		if (_param != null && _param.avatarFaceAtlas != null)
		{
			_faceSprite.atlas = _param.avatarFaceAtlas;
		}
	}

	public override void StartScene()
	{
		base.StartScene();
		StartCoroutine(CoAnnounce());
	}

	private IEnumerator CoAnnounce()
	{
		List<PlayerAvatarAnimation> members = _param != null ? _param.members : null;
		if (members != null)
		{
			for (int i = 0; i < members.Count; ++i)
			{
				ShowMember(i, members[i]);
				yield return new WaitForSeconds(_memberTime);
			}
		}
		yield return new WaitForSeconds(_endWait);
		Complete();
	}

	private void ShowMember(int index, PlayerAvatarAnimation member)
	{
		_shownCount = index + 1;
		_orderLabel.text = _shownCount.ToString();
		if (member != null)
		{
			member.Play(PlayerAvatarAnimation.AnimationName.Entry);
		}
	}

	private void OnClick()
	{
		if (_isComplete)
		{
			return;
		}
		StopAllCoroutines();
		if (_param != null && _param.members != null)
		{
			_shownCount = _param.members.Count;
			_orderLabel.text = _shownCount.ToString();
		}
		Complete();
	}

	private void Complete()
	{
		if (_isComplete)
		{
			return;
		}
		_isComplete = true;
		if (_param != null && _param.onComplete != null)
		{
			_param.onComplete();
		}
	}
}
