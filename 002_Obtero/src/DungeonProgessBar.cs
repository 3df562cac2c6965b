/*
 * Moves a progress marker along a bar. Setup records the start-to-boss distance and the battle
 * count and, unless reviving, puts the marker at the start. Each UpdateProgress tweens the marker
 * a proportional share toward the boss marker. Once battleIndex reaches the count, it tweens to
 * the finish instead.
 */
using Beltelio;

using UnityEngine;

public class DungeonProgessBar : MonoBehaviour
{
	[SerializeField]
	private Transform _startPos;

	[SerializeField]
	private Transform _bossPos;

	[SerializeField]
	private Transform _finishPos;

	[SerializeField]
	private Transform _point;

	private float _beforeBossDistance;

	private float _afterBossDistance;

	private int _battleCount;

	[Range(0.1f, 2f)]
	public float beforeBossRunningTime = 2f;

	[Range(0.1f, 2f)]
	public float afterBossRunningTime = 1.5f;

	public void Setup(bool hasBoss, int battleCount, bool isRevival)
	{
		_bossPos.gameObject.SetActive(hasBoss);
		// The distance is measured even when the boss marker is hidden.
		_beforeBossDistance = _bossPos.position.x - _startPos.position.x;
		_battleCount = battleCount;
		if (!isRevival)
		{
			// On revival the marker keeps its current position.
			_point.position = _startPos.position;
		}
	}

	public void UpdateProgress(int battleIndex)
	{
		StartCoroutine(CoUpdateProgress(battleIndex));
	}

	private System.Collections.IEnumerator CoUpdateProgress(int battleIndex)
	{
		// Waits one frame before reading positions and starting the tween.
		yield return null;
		if (battleIndex < _battleCount)
		{
			// battleIndex counts from zero. With 4 battles, index 1 moves the marker halfway to
			// the boss and index 3 reaches the boss.
			float percent = (float)(battleIndex + 1) / (float)_battleCount;
			Vector3 destination = new Vector3(_beforeBossDistance * percent + _startPos.position.x, _point.position.y, _point.position.z);
			Holoville.HOTween.HOTween.To(_point, beforeBossRunningTime, new Holoville.HOTween.TweenParms().NewProp("position", destination).Ease(Holoville.HOTween.EaseType.Linear));
		}
		else
		{
			Holoville.HOTween.HOTween.To(_point, afterBossRunningTime, new Holoville.HOTween.TweenParms().NewProp("position", _finishPos.position).Ease(Holoville.HOTween.EaseType.Linear));
		}
	}
}
