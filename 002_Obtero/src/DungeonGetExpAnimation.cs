/*
 * Activates its own object, sets the EXP number and replays the default clip. Nothing here hides
 * it again.
 */
using UnityEngine;

public class DungeonGetExpAnimation : MonoBehaviour
{
	[SerializeField]
	private NumberImage _expNumber;

	[SerializeField]
	private Animation _expAnimation;

	public void PlayGetExpAnimation(int exp)
	{
		this.gameObject.SetActive(true);
		_expNumber.SetNumber((long)exp);
		_expAnimation.Play();
	}
}
