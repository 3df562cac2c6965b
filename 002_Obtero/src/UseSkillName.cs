/*
 * Skill-name balloon that pops in by scaling from zero and fades out through a ColorObject. Play
 * picks the balloon sprite from directType and the bench or field type, mirrors field balloons by
 * direction, shows the weather-boost icons above the balloon, narrows long names horizontally,
 * then tweens to full size and calls back. Balloon depths are offsets from the sprite's original
 * depth, which Setup captures once and Play captures on demand.
 */
using UnityEngine;
using Beltelio.Scene;
using System;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Models;
using Obtero.Models.Data;

[ExecuteInEditMode]
public class UseSkillName : BaseScript
{
	public enum Direction
	{
		Left,
		Right,
	}

	public enum Type
	{
		Bench,
		Field,
	}

	public enum UpDown
	{
		Up,
		Down,
	}

	[SerializeField]
	private UILabel _label;

	[SerializeField]
	private ColorObject _colorObject;

	[SerializeField]
	private UISprite _sprite;

	[SerializeField]
	private GameObject _balloonContainer;

	[SerializeField]
	public Direction directioin;

	[SerializeField]
	private Type _type;

	[SerializeField]
	private WeatherBoost _weatherBoost;

	[HideInInspector]
	public SkillDirectType directType = SkillDirectType.Plus;

	/// <summary>
	/// Read only for bench balloons with directType MultiPlus, to pick the left or right sprite.
	/// </summary>
	[HideInInspector]
	public BenchWipeAnimation.Side side;

	private int _depth;

	[System.Serializable]
	public class WeatherBoost
	{
		public UISprite weatherIcon;
		public UISprite boostedIcon;

		/// <summary>
		/// During the in-game tutorial the icons always show, with the sunny weather icon, whatever
		/// is passed in or stored in the game state.
		/// </summary>
		public void Setup(bool boosted, int depth, Direction dir, Type type)
		{
			if (MyUserData.Instance.IsInGameTutorial())
				boosted = true;

			// If either sprite is unassigned, nothing is shown or hidden.
			if (weatherIcon == null || boostedIcon == null)
				return;

			if (boosted == false)
			{
				weatherIcon.gameObject.SetActive(false);
				boostedIcon.gameObject.SetActive(false);
				return;
			}
			else
			{
				weatherIcon.gameObject.SetActive(true);
				// The boosted icon sits one above the weather icon, for example at 10 over 9.
				weatherIcon.depth = depth;
				boostedIcon.gameObject.SetActive(true);
				boostedIcon.depth = depth + 1;

				var gameService = GameServiceGenerated.New();
				var attr = gameService.GetState().selectedGame.data.weatherAttribute;

				if (MyUserData.Instance.IsInGameTutorial())
					attr = WeatherAttribute.Sunny;

				Weather.SetWeatherIcon(weatherIcon, (int)attr, Weather.IconSize.Chara_60);

				SetTransform(dir, type);
			}
		}

		private void SetTransform(Direction dir, Type type)
		{
			// Bench balloons keep the prefab layout; for field balloons Left places the weather
			// icon at x = 135 flipped on x, and Right at x = -135 unflipped.
			if (type == UseSkillName.Type.Bench)
				return;

			if (dir == UseSkillName.Direction.Left)
			{
				weatherIcon.transform.localScale = new Vector3(-1f, 1f, 1f);
				weatherIcon.transform.localPosition = new Vector3(135f, 10.5f, 0f);
			}
			else if (dir == UseSkillName.Direction.Right)
			{
				weatherIcon.transform.localScale = new Vector3(1f, 1f, 1f);
				weatherIcon.transform.localPosition = new Vector3(-135f, 10.5f, 0f);
			}
		}
	}

	public int depth
	{
		get
		{
			return _depth;
		}
		set
		{
			_depth = value;
			// Before the default depth is captured only the stored value changes; afterwards the
			// sprite sits at default plus depth, for example 5 + 3 = 8.
			if (_defaultBalloonDepth != null)
			{
				_sprite.depth = this._defaultBalloonDepth.Value + _depth;
			}
		}
	}

	// 吹き出しのデフォルトの depth
	private int? _defaultBalloonDepth;

	/// <summary>
	/// Creates a label child if none is assigned, clears its text and collapses the scale to zero
	/// so the balloon stays invisible until Play.
	/// </summary>
	public override void Init()
	{
		base.Init();
		// as the prefab file filled: the skill's name label
		if (_label == null) _label = NGUITools.AddChild<UILabel>(gameObject);
		_label.text = string.Empty;

		this.transform.localScale = Vector3.zero;
	}

	public void Setup()
	{
		this._label.color = Color.black;
		// Captures the sprite's original depth only once, so later depth changes cannot shift the
		// base.
		if (this._defaultBalloonDepth == null)
		{
			this._defaultBalloonDepth = this._sprite.depth;
		}
	}

	public void Play(string name, bool weatherBoosted, Action callback, float tweenTime = 0.4f)
	{
		if (this._defaultBalloonDepth == null)
		{
			this.Setup();
		}
		// The icons go one above the balloon's offset depth: a default of 5 and a depth of 3 give
		// 9.
		var depth = _defaultBalloonDepth.Value + this.depth + 1;
		_weatherBoost.Setup(weatherBoosted, depth, directioin, _type);

		if (directType == SkillDirectType.Plus)
		{
			_label.effectColor = ColorSelector.GetColorByName("txt_game_upper_skill_label_effect");

			if (_type == Type.Bench)
			{
				_sprite.spriteName = "benchskill_up";
			}
			else
			{
				_sprite.spriteName = "field_skill_up";

				// Left-facing field balloons flip the container on x and move label and container
				// to negative x; right-facing ones use the mirrored positive values and no flip.
				if (directioin == Direction.Left)
				{
					_label.transform.localPosition = new Vector3(-83f, 46f, 0f);
					_balloonContainer.transform.localPosition = new Vector3(-82f, 34f, 0f);
					_balloonContainer.transform.localScale = new Vector3(-1, 1, 1);

				}
				else
				{
					_label.transform.localPosition = new Vector3(83f, 46f, 0f);
					_balloonContainer.transform.localPosition = new Vector3(82f, 34f, 0f);
					_balloonContainer.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
		else if (directType == SkillDirectType.Minus)
		{
			_label.effectColor = ColorSelector.GetColorByName("txt_game_lower_skill_label_effect");

			if (_type == Type.Bench)
			{
				_sprite.spriteName = "benchskill_down";
			}
			else
			{
				_sprite.spriteName = "field_skill_down";

				if (directioin == Direction.Left)
				{
					_label.transform.localPosition = new Vector3(-83f, 46f, 0f);
					_balloonContainer.transform.localPosition = new Vector3(-82f, 34f, 0f);
					_balloonContainer.transform.localScale = new Vector3(-1, 1, 1);

				}
				else
				{
					_label.transform.localPosition = new Vector3(83f, 46f, 0f);
					_balloonContainer.transform.localPosition = new Vector3(82f, 34f, 0f);
					_balloonContainer.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
		else if (directType == SkillDirectType.MultiPlus)
		{
			_label.effectColor = ColorSelector.GetColorByName("txt_game_multi_skill_label_effect");

			if (_type == Type.Bench)
			{
				// Multi bench balloons use the left sprite for the MyTeam side and the right one
				// for any other side.
				if (side == BenchWipeAnimation.Side.MyTeam)
				{
					_sprite.spriteName = "benchskill_multi_left";
				}
				else
				{
					_sprite.spriteName = "benchskill_multi_right";
				}
			}
			else
			{
				_sprite.spriteName = "field_skill_multi";

				if (directioin == Direction.Left)
				{
					_label.transform.localPosition = new Vector3(-83f, 46f, 0f);
					_balloonContainer.transform.localPosition = new Vector3(-82f, 34f, 0f);
					_balloonContainer.transform.localScale = new Vector3(-1, 1, 1);

				}
				else
				{
					_label.transform.localPosition = new Vector3(83f, 46f, 0f);
					_balloonContainer.transform.localPosition = new Vector3(82f, 34f, 0f);
					_balloonContainer.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
		else
		{
			// Any other directType leaves sprite and layout unchanged and invokes the callback
			// here; the name and the pop-in tween below still run.
			if (callback != null)
			{
				callback();
			}
		}

		// Restores full alpha after a possible earlier Hide.
		_colorObject.alpha = 1.0f;
		_label.text = name;
		var nameLength = _label.text.Length;
		// Names of eight characters or more are squeezed on x in steps, for example 12 characters
		// give 0.75 and 14 or more give 0.6; shorter names keep whatever scale the label last had.
		if (nameLength >= 14)
		{
			_label.transform.localScale = new Vector3(0.6f, 1f, 1f);
		}
		else if (nameLength >= 13)
		{
			_label.transform.localScale = new Vector3(0.65f, 1f, 1f);
		}
		else if (nameLength >= 12)
		{
			_label.transform.localScale = new Vector3(0.75f, 1f, 1f);
		}
		else if (nameLength >= 11)
		{
			_label.transform.localScale = new Vector3(0.8f, 1f, 1f);
		}
		else if (nameLength >= 10)
		{
			_label.transform.localScale = new Vector3(0.85f, 1f, 1f);
		}
		else if (nameLength >= 9)
		{
			_label.transform.localScale = new Vector3(0.9f, 1f, 1f);
		}
		else if (nameLength >= 8)
		{
			_label.transform.localScale = Vector3.one;
		}

		// Starts from zero on each call; EaseOutBack overshoots slightly before settling at full
		// size, and the callback runs on completion.
		this.transform.localScale = Vector3.zero;
		Holoville.HOTween.HOTween.To(this.transform, tweenTime, new Holoville.HOTween.TweenParms().
			Prop("localScale", Vector3.one).
			Ease(Holoville.HOTween.EaseType.EaseOutBack).
			OnComplete(() =>
		{
			if (callback != null)
			{
				callback();
			}
		}));
	}

	// 表示位置を初期化
	public void SetShowPosition(AttackGamePosition attackPosition)
	{
		// Only x changes: 30 for third base, 0 for every other position.
		Vector3 pos = this.transform.localPosition;

		if (attackPosition == AttackGamePosition.ThirdBase)
		{
			pos.x = 30f;
		}
		else
		{
			pos.x = 0f;
		}
		this.transform.localPosition = pos;
	}

	/// <summary>
	/// Fades alpha to zero over duration and hands the callback to the fade; the scale is left as
	/// it is.
	/// </summary>
	public void Hide(Action callback = null, float duration = 0.3f)
	{
		_colorObject.ChangeAlpha(0f, duration, callback);
	}
}
