/*
 * Controls a battle backdrop: which shadows, boss shadow and crater are visible, whether the near
 * or far landscape is shown, and how sky, cloud and ground tints and smoke particles follow a team
 * fever level. Start puts the looping cloud animations out of step with each other. Setup hides
 * every shadow and the deep smoke, and the Update methods then switch individual pieces on or off
 * as the battle reports changes.
 */
using UnityEngine;
using Beltelio.Scene;
using Beltelio.Util;
using Holoville.HOTween;
using Obtero.Models.Data;

public class MeteorBackground : BaseScript {
	public enum Distance {
		Near = 0,
		Far = 1,
	}

	[SerializeField] UISprite _landscapeSprite = null;
	[SerializeField] Transform _ground = null;
	[SerializeField] Transform _sky = null;
	[SerializeField] GameObject _root = null;
	[SerializeField] GameObject _crater = null;
	[SerializeField] GameObject[] _shadows = null;
	[SerializeField] GameObject _bossSmallShadow = null;
	[SerializeField] Animation[] _clouds = null;
	[SerializeField] ColorObject _skyColor = null;
	[SerializeField] ColorObject _cloudColor = null;
	[SerializeField] ColorObject _groundColor = null;
	[SerializeField] ParticleSystem _smokeShadowDeep;
	[SerializeField] ParticleSystem _smokeShadowLight;
	readonly Vector3 _nearPosition = Vector3.zero;
	/// <summary>
	/// The far landscape shifts the root 50 units down, while near keeps it at its local origin.
	/// </summary>
	readonly Vector3 _farPosition = new Vector3(0,-50f,0);
	/// <summary>
	/// Passed as the second argument of every ChangeColor call in UpdateTeamFever, so all three
	/// layers change together.
	/// </summary>
	readonly float _changeColorTime = 2f;

	/// <summary>
	/// Opaque white, used for sky, cloud and ground alike at fever levels 1 and 2.
	/// </summary>
	public static Color lowColor {
		get {
			return ColorUtil.RGBAToColor(255, 255, 255, 255);
		}
	}
	public static Color skyMiddleColor {
		get {
			return ColorUtil.RGBAToColor(235, 110, 190, 255);
		}
	}
	public static Color cloudMiddleColor {
		get {
			return ColorUtil.RGBAToColor(160, 130, 180, 255);
		}
	}
	public static Color groundMiddleColor {
		get {
			return ColorUtil.RGBAToColor(210, 210, 210, 255);
		}
	}
	public static Color skyHighColor {
		get {
			return ColorUtil.RGBAToColor(225, 0, 125, 255);
		}
	}
	public static Color cloudHighColor {
		get {
			return ColorUtil.RGBAToColor(90, 40, 120, 255);
		}
	}
	public static Color groundHighColor {
		get {
			return ColorUtil.RGBAToColor(190, 190, 190, 255);
		}
	}

	// Use this for initialization
	public override void Start () {
		base.Start();
		foreach(var c in _clouds) {
			// Each cloud starts at a random point of its own clip, for example 0.25 of an 8-second
			// clip starts at 2 seconds, so the clouds do not move in step.
			c[c.clip.name].time = Random.Range(0f, 1f) * c[c.clip.name].length;
			c.Play();
		}
	}

	public void Setup (Distance distance = Distance.Near, bool isCrater = false) {
		for ( var i = 0 ; i < _shadows.Length ; i++) {
			var shadow = _shadows[i];
			shadow.gameObject.SetActive( false );
		}
		_bossSmallShadow.gameObject.SetActive( false );

		_smokeShadowDeep.gameObject.SetActive( false );
	}
	/// <summary>
	/// isShadows is read at the same index as _shadows, so it must have at least as many entries.
	/// </summary>
	public void UpdateShadow(bool[] isShadows) {
		for ( var i = 0 ; i < _shadows.Length ; i++) {
			var shadow = _shadows[i];
			shadow.gameObject.SetActive( isShadows[i] );
		}
	}
	public void UpdateBossShadow(bool isShadow) {
		_bossSmallShadow.gameObject.SetActive( isShadow );
		// The crater follows the boss shadow, and UpdateBossCrater can later set it on its own.
		_crater.SetActive( isShadow );
	}
	public void UpdateBossCrater(bool isCrater) {
		_crater.SetActive( isCrater );
	}

	public void UpdateLandscape(bool isNear) {
		var spriteName = isNear ? "near" : "far";
		if(isNear) {
			_root.transform.localPosition = _nearPosition;
		} else {
			_root.transform.localPosition = _farPosition;
		}
		// The sprite becomes "landscape_near" or "landscape_far", and MakePixelPerfect then
		// resizes it to fit the newly chosen sprite.
		_landscapeSprite.spriteName = "landscape_" + spriteName;
		_landscapeSprite.MakePixelPerfect();
	}

	public void ShadowStop()
	{
		_smokeShadowLight.Stop();
		_smokeShadowDeep.Stop();
	}
	/// <summary>
	/// Levels 1 and 2 stop both smokes, 3 and 4 play only the light smoke, and the maximum level
	/// plays only the deep smoke. Any other level leaves colours and smoke unchanged.
	/// </summary>
	public void UpdateTeamFever(TeamEventFeverPointDetailData.Level level) {
		switch(level) {
		case TeamEventFeverPointDetailData.Level.Level1:
		case TeamEventFeverPointDetailData.Level.Level2:
			_skyColor.ChangeColor( lowColor, _changeColorTime);
			_cloudColor.ChangeColor( lowColor, _changeColorTime);
			_groundColor.ChangeColor( lowColor, _changeColorTime);
			_smokeShadowLight.Stop();
			_smokeShadowDeep.Stop();
			break;
		case TeamEventFeverPointDetailData.Level.Level3:
		case TeamEventFeverPointDetailData.Level.Level4:
			_skyColor.ChangeColor( skyMiddleColor, _changeColorTime);
			_cloudColor.ChangeColor( cloudMiddleColor, _changeColorTime);
			_groundColor.ChangeColor( groundMiddleColor, _changeColorTime);
			_smokeShadowLight.Play();
			_smokeShadowDeep.Stop();
			break;
		case TeamEventFeverPointDetailData.Level.LevelMax:
			_skyColor.ChangeColor( skyHighColor, _changeColorTime);
			_cloudColor.ChangeColor( cloudHighColor, _changeColorTime);
			_groundColor.ChangeColor( groundHighColor, _changeColorTime);
			_smokeShadowDeep.Play();
			_smokeShadowLight.Stop();
			break;
		}
	}
}
