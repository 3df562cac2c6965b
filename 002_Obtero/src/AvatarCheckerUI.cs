/*
 * Acts as a control panel for whichever avatar checker scene calls SetUp with its own type. SetUp
 * looks that scene up, takes its avatar list, and pushes the current slider speed and part
 * visibility to every avatar. The next and back buttons are forwarded to that scene, which is
 * looked up again on each press. Part visibility is kept in a name-to-flag map that the toggle
 * buttons edit and then reapply.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Obtero.Models.Data.Response;
using Beltelio;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;

public class AvatarCheckerUI : SceneRoot
{

	[SerializeField] UILabel _speedLabel;
	[SerializeField] UISlider _slider;

	List<AvatarCheckerAvatar> _avatars;
	Type _relativeSceneType;
	bool _avatarFigureFat;

	Dictionary<string, bool> _avatarBones = new Dictionary<string, bool>();

	public override void Init() {
		base.Init ();
		// Resets the parts to cap, emblems and glasses hidden and hair top shown; the fat toggle
		// is not reset here or in Format.
		_avatarBones.Clear ();
		_avatarBones.Add ("Cap", false);
		_avatarBones.Add ("CapEmblem", false);
		_avatarBones.Add ("BodyEmblem", false);
		_avatarBones.Add ("Glasses", false);
		_avatarBones.Add ("HairTop", true);
	}

	public override void Format ()
	{
		_avatars = null;
		_relativeSceneType = null;
		base.Format ();
	}

	public void SetUp(Type sceneType) {
		_relativeSceneType = sceneType;
		AvatarCheckerBase avatarCheckerBase = (AvatarCheckerBase)SceneManager.Instance.GetActiveScene (_relativeSceneType);
		_avatars = avatarCheckerBase.GetAvatars ();

		OnChangeSliderValue ();
		ChangeBones ();
	}

	public float GetSliderValue() {
		return _slider.value;
	}

	// slider操作で呼ばれる
	public void OnChangeSliderValue(){
		// The label is cut to four characters: 1 gives x1.00, shown as x1.0; 0.5 gives x0.5.00,
		// shown as x0.5; and 0.75 shows as x0.7.
		string valueString = "x" + _slider.value + ".00";
		_speedLabel.text = valueString.Substring (0, 4);

		// Only this handler tolerates a missing avatar list; the other buttons need SetUp to have
		// run first.
		if (_avatars == null) {
			return;
		}

		foreach (AvatarCheckerAvatar avatar in _avatars) {
			avatar.SetAnimationSpeed (_slider.value);
		}
	}

	public void OnClickNextButton() {
		AvatarCheckerBase avatarCheckerBase = (AvatarCheckerBase)SceneManager.Instance.GetActiveScene (_relativeSceneType);
		avatarCheckerBase.OnClickNextButton ();
	}

	public void OnClickBackButton() {
		AvatarCheckerBase avatarCheckerBase = (AvatarCheckerBase)SceneManager.Instance.GetActiveScene (_relativeSceneType);
		avatarCheckerBase.OnClickBackButton ();
	}

	public void OnClickReloadAtlasButton(){
		foreach (AvatarCheckerAvatar avatar in _avatars) {
			avatar.ChangeAtlasTexture ();
		}
	}

	public void OnClickCapButton(){
		
		_avatarBones ["Cap"] = !_avatarBones ["Cap"];

		// Putting the cap on also shows its emblem and hides the hair top, and taking it off
		// reverses both.
		if (_avatarBones ["Cap"]) {
			_avatarBones ["CapEmblem"] = true;
			_avatarBones ["HairTop"] = false;
		} else {
			_avatarBones ["CapEmblem"] = false;
			_avatarBones ["HairTop"] = true;
		}

		ChangeBones ();
	}

	public void OnClickBodyEmblem(){
		_avatarBones["BodyEmblem"] = !_avatarBones["BodyEmblem"];
		ChangeBones ();
	}

	public void OnClickCapEmblem(){
		_avatarBones["CapEmblem"] = !_avatarBones["CapEmblem"];
		ChangeBones ();
	}

	public void OnClickGlassesButton(){
		_avatarBones ["Glasses"] = !_avatarBones ["Glasses"];
		ChangeBones ();
	}

	public void OnClickFigureFatButton(){
		_avatarFigureFat = !_avatarFigureFat;

		foreach (AvatarCheckerAvatar avatar in _avatars) {
			avatar.SetFigureFat (_avatarFigureFat);
		}
	}

	void ChangeBones(){
		foreach (AvatarCheckerAvatar avatar in _avatars) {
			avatar.ChangeBones (_avatarBones);
		}
	}
}
