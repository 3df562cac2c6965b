/*
 * Shows a level effect around an avatar. Play hides every particle, fires a one-shot burst for the
 * level on a level-up, starts the looping effect for the level and shifts the container according
 * to the facing direction. Both particle arrays are indexed by the Level value, and null or
 * out-of-range slots are skipped. Pause stops emission on all of them, while Resume restarts only
 * the loop for the level saved by Play.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using UnityEngine;

public class TeamShowdownAvatarLevelEffect : BaseScript {
	public enum Level {
		Low = 0,
		Midium = 1,
		High = 2,
		Max = 3,
	}

	[SerializeField]
	private ParticleSystem[] _particles1shot = null;

	[SerializeField]
	private ParticleSystem[] _particlesLoop = null;

	[SerializeField]
	private Transform _container;
	private Level _level;

	public void Play(Level level, BaseAvatarAnimation.Direction direction, bool isLevelUp) {
		_level = level;

		gameObject.SetActive(true);

		foreach (var particle in _particles1shot) {
			if (particle != null) {
				particle.gameObject.SetActive(false);
			}
		}
		foreach (var particle in _particlesLoop) {
			if (particle != null) {
				particle.gameObject.SetActive(false);
			}
		}

		// The Level value is the array index: High (2) plays _particles1shot[2] and
		// _particlesLoop[2].
		var effectLevel = (int)level;
		if (isLevelUp && effectLevel < _particles1shot.Length && _particles1shot[effectLevel] != null) {
			_particles1shot[effectLevel].gameObject.SetActive(true);
			_particles1shot[effectLevel].Play();
		}

		PlayLevelEffect(level);

		// The horizontal offset differs per direction, and any direction not listed uses -2.
		switch (direction) {
			case BaseAvatarAnimation.Direction.FrontRight:
				_container.transform.localPosition = new Vector3(-12f, 0f, 0f);
				break;
			case BaseAvatarAnimation.Direction.FrontLeft:
				_container.transform.localPosition = new Vector3(5f, 0f, 0f);
				break;
			case BaseAvatarAnimation.Direction.BackRight:
				_container.transform.localPosition = new Vector3(-10f, 0f, 0f);
				break;
			default:
				_container.transform.localPosition = new Vector3(-2f, 0f, 0f);
				break;
		}
	}

	private void PlayLevelEffect(Level level) {
		var effectLevel = (int)level;
		if (effectLevel < _particlesLoop.Length && _particlesLoop[effectLevel] != null) {
			_particlesLoop[effectLevel].gameObject.SetActive(true);
			PlayOrPauseParticle(_particlesLoop[effectLevel], true);
		}
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void Pause() {
		foreach (var particle in _particles1shot) {
			PlayOrPauseParticle(particle, false);
		}
		foreach (var particle in _particlesLoop) {
			PlayOrPauseParticle(particle, false);
		}
	}

	private void PlayOrPauseParticle(ParticleSystem particle, bool isPlay) {
		if (particle == null) {
			return;
		}

		var particles = new List<ParticleSystem>();
		particles.Add(particle);
		// Passing true also gathers inactive children, so nested particles follow the parent's
		// play or pause state.
		var childParticles = particle.GetComponentsInChildren<ParticleSystem>(true);
		if (childParticles != null && 0 < childParticles.Length) {
			particles.AddRange(childParticles);
		}

		foreach (var ps in particles) {
			var emission = ps.emission;
			// Pause turns emission off, so the play path must turn it back on or a resumed system
			// would spawn nothing.
			emission.enabled = isPlay;
			if (isPlay) {
				ps.Play();
			} else {
				ps.Pause();
			}
		}
	}

	public void Resume() {
		// One-shot bursts are not restarted; only the loop comes back.
		PlayLevelEffect(_level);
	}
}
