/*
 * Carries the players and an optional close callback handed to this scene; Param's setters are
 * protected, so only the constructor or a subclass sets them.
 */
using System;
using System.Collections.Generic;
using Beltelio.Scene;

public class GameAdditionalEffectScene : SceneRoot
{
	public class Param
	{
		public Action onClose { get; protected set; }

		public List<PlayerAvatarAnimation> players { get; protected set; }

		public Param(List<PlayerAvatarAnimation> players, Action onClose = null)
		{
			this.onClose = onClose;
			this.players = players;
		}
	}
}
