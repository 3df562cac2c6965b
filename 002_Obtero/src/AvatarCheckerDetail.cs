/*
 * Shows one enlarged avatar so its animations can be stepped through one at a time. Init creates
 * the avatar once, and InitWithParam takes the starting animation index from the scene parameter.
 * StartScene sizes and places the avatar, fills the name and page labels, and hooks up the
 * AvatarCheckerUI scene, whose speed slider value is applied on each step. Clicking the avatar
 * switches to the AvatarChecker scene.
 */
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using Obtero.Models.Data.Response;
using Beltelio;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;

public class AvatarCheckerDetail : AvatarCheckerBase
{

	[SerializeField] UIWidget _targetWidget;
	[SerializeField] UILabel _animationNameLabel;
	[SerializeField] GameObject _avatarPrefab;
	[SerializeField] UILabel _animationPageLabel;

	AvatarCheckerUI _avatarCheckerUI;
	AvatarCheckerAvatar _avatar;

	readonly Vector3 _avatarScale = new Vector3(2f, 2f, 1f);
	readonly Vector3 _avatarLocalPosition = new Vector3(0, -50, 0);


	List<AvatarCheckerAvatar> _avatars = new List<AvatarCheckerAvatar>();

	public override void Init() {
		base.Init();
		// The null check keeps a repeated Init from adding a second avatar to _avatars.
		if (_avatar == null) {
			GameObject go = Instantiate (_avatarPrefab);
			_avatar = go.GetComponent<AvatarCheckerAvatar> ();
			_avatars.Add (_avatar);
			_avatar.Init (_targetWidget, string.Empty);
		}
	}

	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);
		// The parameter must be a boxed int, and Init must already have created _avatar.
		int index = (int)sceneParam;
		_avatar.SetAnimationIndex (index);
	}

	public override void StartScene ()
	{
		base.StartScene ();
		_avatar.transform.localScale = _avatarScale;
		_avatar.transform.localPosition = _avatarLocalPosition;

		SetAnimationNameLabel ();
		SetAnimationPageLabel ();

		// 裏でAvatarCheckerを動かすため
		_avatarCheckerUI = SceneManager.Instance.GetActiveScene<AvatarCheckerUI>();
		// Passing this scene's type lets the UI forward its next and back buttons to this scene.
		_avatarCheckerUI.SetUp (GetType ());
		_avatar.SetOnClick (OnClickAvatar);
		_avatar.SetPosition (_avatarLocalPosition);
	}

	public void OnClickAvatar (int animationIndex){
		SceneManager.Instance.ChangeScene<AvatarChecker> ();
	}

	public override void OnClickNextButton ()
	{
		int currentIndex = _avatar.GetAnimationIndex ();
		currentIndex++;

		int maxSize = _avatar.GetAnimationCount ();
		float speed = _avatarCheckerUI.GetSliderValue ();

		// Stepping stops at the last animation instead of wrapping: with 10 animations, next at
		// index 9 stays at 9.
		if (currentIndex >= maxSize) {
			currentIndex = maxSize - 1;
		}
			
		_avatar.SetAnimationIndex (currentIndex);
		_avatar.SetAnimationSpeed (speed);
		SetAnimationNameLabel ();
		SetAnimationPageLabel ();
	}

	public override void OnClickBackButton ()
	{
		int currentIndex = _avatar.GetAnimationIndex ();
		currentIndex--;

		float speed = _avatarCheckerUI.GetSliderValue ();

		if (currentIndex < 0) {
			currentIndex = 0;
		}
			
		_avatar.SetAnimationIndex (currentIndex);
		_avatar.SetAnimationSpeed (speed);
		SetAnimationNameLabel ();
		SetAnimationPageLabel ();
	}

	public override List<AvatarCheckerAvatar> GetAvatars ()
	{
		return _avatars;
	}

	void SetAnimationPageLabel() {

		// The page number is 1-based, so index 0 of 12 animations reads 1/12.
		int currentPage = _avatar.GetAnimationIndex() + 1;

		string pageText = string.Empty + currentPage + "/" + _avatar.GetAnimationCount ();
		_animationPageLabel.text = pageText;
	}

	void SetAnimationNameLabel() {
		_animationNameLabel.text = _avatar.GetAnimatinName ();
	}
}
