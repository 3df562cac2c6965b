/*
 * Builds a fixed defender layout as a GameDefenderMoveController line setting holding one pattern
 * named for the no-runner case. It creates nine movers with offsets and scales and adds them to
 * the pattern in order. Afterwards each mover is numbered 1 to 9 and given an animation name, a
 * facing direction and a move duration.
 */
using UnityEngine;

					/// <summary>
					/// This is only a static factory and stores nothing, so callers can change the
					/// returned setting without affecting later calls.
					/// </summary>
					public class LineWorkSafetyBunt {
						public static
							GameDefenderMoveController._lineSetting GetLineSetting() {
								// The code relies on the constructors creating the
								// animationPattern and movers lists, because it adds to both
								// without assigning them.
								GameDefenderMoveController._lineSetting instance_lineSetting =
									new GameDefenderMoveController._lineSetting();
								GameDefenderMoveController._animationPattern animationPattern_NoRunner =
									new GameDefenderMoveController._animationPattern();
								// These catch values are fixed constants. Mover 5 is the only
								// mover later given the catch pose animation.
								animationPattern_NoRunner.catchAnimationNumber = 5;
								animationPattern_NoRunner.catchSoundShowTime = 0.5f;
								GameDefenderMoveController._moverSetting ms1 =
									new GameDefenderMoveController._moverSetting();
								// Offsets and scales are 2D because z is always 0. The x and y
								// scales are equal for every mover, so each avatar is scaled
								// uniformly.
								ms1.relativePosition = new Vector3(-8.05f, -72.9f, 0f);
								ms1.scale = new Vector3(0.45999146f, 0.45999146f, 0f);
								animationPattern_NoRunner.movers.Add(ms1);

							GameDefenderMoveController._moverSetting ms2 =
								new GameDefenderMoveController._moverSetting();
							// Movers 2, 7, 8 and 9 have a zero relative offset, unlike movers 1
							// and 3 to 6.
							ms2.relativePosition = new Vector3(0f, 0f, 0f);
							ms2.scale = new Vector3(0.5f, 0.5f, 0f);
							animationPattern_NoRunner.movers.Add(ms2);

						GameDefenderMoveController._moverSetting ms3 =
							new GameDefenderMoveController._moverSetting();
						ms3.relativePosition = new Vector3(44.7f, -75.5f, 0f);
						ms3.scale = new Vector3(0.5f, 0.5f, 0f);
						animationPattern_NoRunner.movers.Add(ms3);

					GameDefenderMoveController._moverSetting ms4 =
						new GameDefenderMoveController._moverSetting();
					ms4.relativePosition = new Vector3(-51.85f, 34.3f, 0f);
					ms4.scale = new Vector3(0.2999878f, 0.2999878f, 0f);
					animationPattern_NoRunner.movers.Add(ms4);

				GameDefenderMoveController._moverSetting ms5 =
					new GameDefenderMoveController._moverSetting();
				ms5.relativePosition = new Vector3(-54.8f, -31.2f, 0f);
				ms5.scale = new Vector3(0.41075134f, 0.41075134f, 0f);
				animationPattern_NoRunner.movers.Add(ms5);

			GameDefenderMoveController._moverSetting ms6 =
				new GameDefenderMoveController._moverSetting();
			ms6.relativePosition = new Vector3(-12.15f, -49.1f, 0f);
			ms6.scale = new Vector3(0.39015198f, 0.39015198f, 0f);
			animationPattern_NoRunner.movers.Add(ms6);

		GameDefenderMoveController._moverSetting ms7 =
			new GameDefenderMoveController._moverSetting();
		ms7.relativePosition = new Vector3(0f, 0f, 0f);
		ms7.scale = new Vector3(0.27999878f, 0.27999878f, 0f);
		animationPattern_NoRunner.movers.Add(ms7);

	GameDefenderMoveController._moverSetting ms8 =
		new GameDefenderMoveController._moverSetting();
	ms8.relativePosition = new Vector3(0f, 0f, 0f);
	ms8.scale = new Vector3(0.25f, 0.25f, 0f);
	animationPattern_NoRunner.movers.Add(ms8);

GameDefenderMoveController._moverSetting ms9 =
	new GameDefenderMoveController._moverSetting();
ms9.relativePosition = new Vector3(0f, 0f, 0f);
ms9.scale = new Vector3(0.2999878f, 0.2999878f, 0f);
animationPattern_NoRunner.movers.Add(ms9);

				// Position numbers follow the order in which the movers were added, so list index
				// i holds position i + 1. Keep the two in step when adding or reordering movers.
				ms1.positionNumber = 1;
				ms2.positionNumber = 2;
				ms3.positionNumber = 3;
				ms4.positionNumber = 4;
				ms5.positionNumber = 5;
				ms6.positionNumber = 6;
				ms7.positionNumber = 7;
				ms8.positionNumber = 8;
				ms9.positionNumber = 9;
				// Every mover crouches except mover 2, which stands, and mover 5, which takes the
				// catch pose. The names are stored as the enum's string form.
				ms1.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
				ms2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
				ms3.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
				ms4.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
				ms5.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
				ms6.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
				ms7.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
				ms8.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
				ms9.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
				// Movers 1, 3, 4, 8 and 9 face front-left, movers 5 to 7 face front-right, and
				// mover 2 faces back-right.
				ms1.direction = BaseAvatarAnimation.Direction.FrontLeft;
				ms2.direction = BaseAvatarAnimation.Direction.BackRight;
				ms3.direction = BaseAvatarAnimation.Direction.FrontLeft;
				ms4.direction = BaseAvatarAnimation.Direction.FrontLeft;
				ms5.direction = BaseAvatarAnimation.Direction.FrontRight;
				ms6.direction = BaseAvatarAnimation.Direction.FrontRight;
				ms7.direction = BaseAvatarAnimation.Direction.FrontRight;
				ms8.direction = BaseAvatarAnimation.Direction.FrontLeft;
				ms9.direction = BaseAvatarAnimation.Direction.FrontLeft;
				// Durations shrink from 0.5 for movers 1 and 2 down to 0.1 for movers 7 to 9.
				ms1.moveDuration = 0.5f;
				ms2.moveDuration = 0.5f;
				ms3.moveDuration = 0.3f;
				ms4.moveDuration = 0.2f;
				ms5.moveDuration = 0.3f;
				ms6.moveDuration = 0.2f;
				ms7.moveDuration = 0.1f;
				ms8.moveDuration = 0.1f;
				ms9.moveDuration = 0.1f;
				// The returned setting always holds exactly one pattern, and no pattern is built
				// for any case with runners.
				instance_lineSetting.animationPattern.Add(animationPattern_NoRunner);
				return instance_lineSetting;
			}
		}
