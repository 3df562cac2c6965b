/*
 * Cycles a UISprite through named frames, each held for its own time in seconds, looping over the
 * sum of those times and resizing pixel-perfect every Update; null frames are skipped.
 */
using UnityEngine;
using System;

public class SpriteTimeSpanAnimation : MonoBehaviour
{
	[Serializable]
	class FrameData
	{
		public string spriteName;
		public float time;
	}

	[SerializeField]
	FrameData[] frames;

	private float seconds_;
	private float length_;

	private UISprite sprite_;

	// Use this for initialization
	void Start ()
	{
		sprite_ = GetComponent<UISprite>();

		length_ = 0;
		foreach (var frame in frames)
		{
			if (null != frame)
			{
				length_ += frame.time;
			}
		}

		seconds_ = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		if (0 < length_)
		{
			// Elapsed time wraps at the total length, and the first frame whose running sum
			// reaches it is shown. With times 0.5 and 0.5, t = 0.7 shows the second frame.
			seconds_ = (seconds_ + Time.deltaTime) % length_;

			var time = 0f;
			foreach (var frame in frames)
			{
				if (null != frame)
				{
					time += frame.time;

					if (seconds_ <= time)
					{
						sprite_.spriteName = frame.spriteName;
						sprite_.MakePixelPerfect();

						break;
					}
				}
			}
		}
	}
}
