/*
 * Reapplies targetFPS and timeScale globally every frame, so inspector edits apply immediately.
 */
using UnityEngine;

public class LimitFPS : MonoBehaviour
{
    public int targetFPS = 33;
	public float timeScale = 1.0f;

	void Start ()
	{
    }

    void Update()
    {
        Application.targetFrameRate = targetFPS;
		Time.timeScale = timeScale;
    }
}
