// Stand-in for NGUI (outside code that can't be had here): eases the object's local position toward a target over the simulated time, then turns itself off.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		// Closes the same share of the remaining distance each moment: e^(-strength * dt) of it is left.
		float keep = (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 pos = target + (t.localPosition - target) * keep;
		if ((pos - target).sqrMagnitude < 0.01f)
		{
			pos = target;
			enabled = false;
		}
		t.localPosition = pos;
	}
}
