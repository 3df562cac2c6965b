/*
 * Plays a star burst as a step that callers can yield on. Play shows the object, turns it 90
 * degrees over one second and starts the star animations fanned out around it. It returns a
 * coroutine that hides the object once the first animation stops.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AbilityParticle : MonoBehaviour
{
	[SerializeField]
	Animation[] _animations;

	[SerializeField]
	int depth;
	
	public Coroutine Play()
	{
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
		transform.localRotation = Quaternion.Euler (0, 0, 0);
		HOTween.To (gameObject.transform, 1f, new TweenParms ().Prop ("localRotation", new Vector3 (0, 0, 90)).Ease (EaseType.Linear));

		for (int i = 0; i < _animations.Length; i++) {
			var star = _animations [i];
			// Each star is rotated i * 36 degrees, so the stars sit 36 degrees apart.
			star.transform.localRotation = Quaternion.Euler (0, 0, i * 36);
			star.GetComponent<Animation> ().Play ();
		}

		return StartCoroutine (CoPlayAnimation ());
	}

	IEnumerator CoPlayAnimation ()
	{
		while (_animations [0].isPlaying) {
			yield return new WaitForEndOfFrame ();
		}
		gameObject.SetActive (false);
	}
}
