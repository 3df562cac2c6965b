/*
 * Drives the scrolling background of the cycling scene. Four LoopSlideObject layers start and stop
 * together, and ZoomIn and ZoomOut switch between a close framing and the in-game framing. A team
 * cheer bonus shows a spring object until its expiry time. Setup sizes the ground sprites and
 * calls UpdateData, which reads CyclingLogic state and either starts a one-second CheckEventCheer
 * poll or clears it and plays the bird. Awake must run before any zoom, because it records the
 * world origin that both zooms use.
 */
using System;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using At.Pkgs.Logging;

using Obtero.Models.Data;
using Obtero.Models.State;

using Beltelio.Util;
using Holoville.HOTween;

public class CyclingBackground : BaseScript {

	[SerializeField] LoopSlideObject _ground;
	[SerializeField] LoopSlideObject _town;
	[SerializeField] LoopSlideObject _river;
	[SerializeField] LoopSlideObject _riverBed;
	[SerializeField] Transform _treeRoot;
	[SerializeField] Transform _playerRoot;
	[SerializeField] Transform _groundRoot;
	[SerializeField] Transform _world;
	[SerializeField] UTiledSprite _groundBackgroundSprite;
	[SerializeField] UTiledSprite _groundBottomSprite;
	[SerializeField] Transform _distantViewRoot;
	[SerializeField] CyclingBird _bird;
	[SerializeField] GameObject _buleSpring;
	[SerializeField] ParticleSystem _ballon;
	/// <summary>
	/// World local position captured in Awake; ZoomOut returns to it, and ZoomIn moves 20 below it.
	/// </summary>
	Vector3 _worldOriginPosition;

	/// <summary>
	/// End of the team cheer bonus; null means no bonus is pending, and CheckEventCheer then does
	/// nothing.
	/// </summary>
	DateTime? _expiredAt;


	/// <summary>
	/// Set by ZoomIn (false) and ZoomOut (true) at the moment of the call, before any tween has
	/// finished.
	/// </summary>
	public bool isInGaming { get; private set; }

	public override void Awake() {
		base.Awake();
		_bird.Hide();
		_worldOriginPosition = _world.localPosition;
	}
	
	public override void Format() {
		base.Format();
		_bird.Stop();
		CancelInvoke("CheckEventCheer");
	}

	public void Setup() {
		_groundBackgroundSprite.UpdateSize(1704, 168);	
		_groundBottomSprite.UpdateSize(1704, 336);

		_ballon.GetComponent<Renderer>().sortingOrder = -14;
		_expiredAt = null;
		UpdateData();
	}
	/// <summary>
	/// Called again on state change; the IsInvoking and activeSelf checks keep the repeating expiry
	/// check from being started twice or cancelled when it was never started.
	/// </summary>
	public void UpdateData() {
		CyclingState state = CyclingLogic.GetState();
		if (state.IsEnableTeamCheerBonus()) {
			_expiredAt = state.GetTeamCheerTime().expiredAt;
			// Starts the one-second poll only when it is not already running.
			if (!IsInvoking("CheckEventCheer")) {
				InvokeRepeating("CheckEventCheer", 0.1f, 1f);
			}
			_buleSpring.SetActive(true);
			// The bird is kept stopped while the bonus spring is shown, and it plays again once
			// the bonus ends.
			_bird.Stop();


		}
		else {
			if (_buleSpring.activeSelf) {
				CancelInvoke("CheckEventCheer");
			}
			_buleSpring.SetActive(false);
			_expiredAt = null;
			_bird.Play();
		}
	}

	public void SetSpeed(float speed) {
		// Only the ground layer's speed changes here; town, river and riverbed keep whatever move
		// they already have.
		_ground.move = speed;
	}

	/// <summary>
	/// With immediate set, the final scales and position are assigned at once; otherwise the same
	/// targets are tweened over time seconds.
	/// </summary>
	public void ZoomIn(bool immediate, float time) {
		isInGaming = false;
		if (immediate) {
			_distantViewRoot.localScale = Vector3.one * 1.2f;
			_groundRoot.localScale = Vector3.one * 1.5f;
			_treeRoot.localScale = Vector3.one * 2.2f;
			_playerRoot.localScale = Vector3.one;
			_world.LocalY(_worldOriginPosition.y - 20);
		}
		else {
			HOTween.To(_distantViewRoot, time, new TweenParms().Prop("localScale", Vector3.one * 1.2f));
			HOTween.To(_groundRoot, time, new TweenParms().Prop("localScale", Vector3.one * 1.5f));
			HOTween.To(_treeRoot, time, new TweenParms().Prop("localScale", Vector3.one * 2.2f));
			HOTween.To(_playerRoot, time, new TweenParms().Prop("localScale", Vector3.one));

			// The tween target sets z to 0, while the immediate branch keeps the world's current
			// z.
			HOTween.To(_world, time, new TweenParms().Prop("localPosition", new Vector3(_worldOriginPosition.x, _worldOriginPosition.y - 20, 0)));
		}
	}
	public void ZoomOut(bool immediate, float time) {
		isInGaming = true;
		if (immediate) {
			_distantViewRoot.localScale = Vector3.one;
			_groundRoot.localScale = Vector3.one;
			_treeRoot.localScale = Vector3.one;
			// The player is drawn at 0.62 in the in-game view, against 1 in ZoomIn.
			_playerRoot.localScale = Vector3.one * 0.62f;
			_world.localPosition = _worldOriginPosition;
		}
		else {

			HOTween.To(_distantViewRoot, time, new TweenParms().Prop("localScale", Vector3.one));
			HOTween.To(_groundRoot, time, new TweenParms().Prop("localScale", Vector3.one));
			HOTween.To(_treeRoot, time, new TweenParms().Prop("localScale", Vector3.one));
			HOTween.To(_playerRoot, time, new TweenParms().Prop("localScale", Vector3.one * 0.62f));

			HOTween.To(_world, time, new TweenParms().Prop("localPosition", _worldOriginPosition));
		}
	}

	public void Play() {
		_ground.Play();
		_river.Play();
		_town.Play();
		_riverBed.Play();
	}
	public void Stop() {
		_ground.Stop();
		_river.Stop();
		_town.Stop();
		_riverBed.Stop();
	}

	/// <summary>
	/// Polled by InvokeRepeating; once DateTimeUtil.Now reaches the expiry, it ends the bonus the
	/// same way UpdateData's else branch does and stops its own poll.
	/// </summary>
	void CheckEventCheer() {
		if (_expiredAt != null) {
			DateTime? expire = _expiredAt;
			if (expire != null && DateTimeUtil.Now >= expire) {
				_buleSpring.SetActive(false);
				CancelInvoke("CheckEventCheer");
				_expiredAt = null;
				_bird.Play();
			}
		}
	}
}
