/*
 * Shows a scorer's name with before and after score numbers, then plays the ScorerNumber clip.
 * SetUp reads the name, both scores and a team flag from args, sets the numbers, shrinks both
 * number images to zero scale and hides the shared characters object. The private helpers show
 * those characters when the team flag is true, play the hit spark, shake the MotionObject passed
 * in by PointGetAnimation and play the score sound.
 */
using Beltelio;
using UnityEngine;

public class ScorerNumberAnimation : SpeedScaleAnimation
{
	[SerializeField]
	private NumberImage _beforeNumber;

	[SerializeField]
	private NumberImage _afterNumber;

	[SerializeField]
	private UILabel _name;

	private GameObject _characters;

	private MotionObject _pointgetall;

	[SerializeField]
	private SparkEffect _hitEffect;

	private bool _myTeam;

	private OnBaseGameAnimationComplete _callback;

	public GameObject characters
	{
		set
		{
			_characters = value;
		}
	}

	public MotionObject pointgetall
	{
		set
		{
			_pointgetall = value;
		}
	}

	public SparkEffect hitEffect
	{
		get
		{
			return _hitEffect;
		}
	}

	public override void SetUp(params object[] args)
	{
		base.SetUp(args);
		// Runs only when args has at least three entries, but it reads a fourth. Callers therefore
		// pass the name, the before score, the after score and the team flag, in that order. With
		// fewer entries, the labels and numbers keep their previous values.
		if (args.Length > 2)
		{
			string text = (string)args[0];
			int beforeScore = (int)args[1];
			int afterScore = (int)args[2];
			_myTeam = (bool)args[3];
			_name.text = text;
			_beforeNumber.SetNumber(beforeScore);
			_afterNumber.SetNumber(afterScore);
			// Zero scale keeps both numbers invisible until something scales them back up.
			_beforeNumber.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
			_afterNumber.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
			// _characters must already be assigned through the characters setter here, or this
			// line throws.
			_characters.gameObject.SetActive(false);
		}
	}

	private void Characters()
	{
		_characters.gameObject.SetActive(_myTeam);
	}

	private void PlayHitEffect()
	{
		_hitEffect.Play();
	}

	private void shakemotion()
	{
		_pointgetall.Shake(20f, null, 0.1f);
	}

	private void PlaySE()
	{
        Singleton<SoundManager>.Instance.PlaySE(SeId.GameAddScore, 0);
    }

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayAnimation(_callback, "ScorerNumber"));
	}
}
