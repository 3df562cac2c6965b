/*
 * Counts the points gained from a past value to a current one while playing a rising gauge sound.
 * Setup must come before Play, because it is where the point objects are obtained. PlayComplete
 * ends the count, either when the counter finishes or when a caller invokes it early.
 */
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class MiniGameResultGetPoint : BaseScript
{
    [SerializeField]
    MiniGamePointObject _point;

    [SerializeField]
    NumberImage _invisiblePoint;

	[SerializeField]
	UILabel _label;

	int _current;
	bool _isPlaying;
	
	public bool isPlaying
	{
		get { return _isPlaying; }
	}

	public override void Init()
	{
		base.Init();
		// The prefab held its title label, as the prefab file built it.
		_label = MiniGameController.Own<UILabel>(_label, transform);
		_label.text = Localization.instance.Get("minigame_result_get_point");
	}

	public void Setup(int past, int current)
	{
		// The prefab held its point numbers, as the prefab file built them.
		_point = MiniGameController.Own<MiniGamePointObject>(_point, transform);
		_invisiblePoint = MiniGameController.Own<NumberImage>(_invisiblePoint, transform);
		_current = current;
        // The hidden number is set to the final value at once, while the visible one counts up
        // from past.
        _invisiblePoint.SetNumber(_current);
		_point.currentPoint = past;
	}

	public void Play(float time)
	{
		_isPlaying = true;
		_point.SetNumber(_current, time);
        StartCoroutine(CoPlay());
	}

    IEnumerator CoPlay()
    {
        float pitch = SeId.GaugeUp.GetMinPitch();
		float pitchMax = SeId.GaugeUp.GetMaxPitch();
		float pitchUp = SeId.GaugeUp.GetUpPitch();

		// A gauge sound plays every 0.02s while the counter runs. Pitch rises by pitchUp each time
		// until it reaches pitchMax; because the check comes before the add, the last step can
		// pass pitchMax by less than one pitchUp.
		while (!_point.isComplete)
		{
			Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index1, pitch);
			if (pitch < pitchMax)
			{
				pitch += pitchUp;
			}
            yield return new WaitForSeconds(0.02f);
		}
		
		PlayComplete(0);
    }

	public void PlayComplete(int num)
	{
		_isPlaying = false;
        // This also stops the sound loop when a caller ends the count early.
        StopAllCoroutines();
		_point.SetNumber(_current, 0.6f);
		_point.Complete();
		_point.currentPoint = _current + num;
	}
}
