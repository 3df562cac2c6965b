/*
 * Copies the inspector speed into Time.timeScale whenever Unity validates the component.
 */
using UnityEngine;

public class GameSpeedController : MonoBehaviour
{
	[SerializeField][Range(0.0f, 100.0f)] private float _speed = 1.0f;

	void OnValidate()
	{
		Time.timeScale = _speed;
	}
}
