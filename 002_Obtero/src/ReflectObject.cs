/*
 * Flips the object's local scale through four mirror states, in this order: normal, X flipped,
 * both flipped, Y flipped. It moves to the next state each time the time gathered in _interval
 * goes past _duration.
 */
using UnityEngine;

public class ReflectObject : MonoBehaviour
{
	[SerializeField]
	private float _duration = 0.05f;
	private int _count;
	private float _interval;

	// Update is called once per frame
	private void Update ()
	{
		if(_interval > _duration)
		{
			switch(_count)
			{
			case 0:
				transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				break;
			case 1:
				transform.localScale = new Vector3(-1.0f,1.0f,1.0f);
				break;
			case 2:
				transform.localScale = new Vector3(-1.0f,-1.0f,1.0f);
				break;
			case 3:
				transform.localScale = new Vector3(1.0f,-1.0f,1.0f);
				break;
			}
			_count++;
			_count = _count % 4;
			// Resetting to zero throws away the time by which the last frame overshot.
			_interval = 0;
		}
		else
		{
			_interval += Time.deltaTime;
		}
	}
}
