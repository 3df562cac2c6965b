// Stand-in for NGUI (outside code that can't be had here): plays the atlas sprites whose names start with a prefix, in name order, on the object's sprite.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;

	string mPrefix = "";
	UISprite mSprite;
	readonly List<string> mNames = new List<string>();
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;

	public string namePrefix
	{
		get { return mPrefix; }
		set
		{
			if (mPrefix == value) return;
			mPrefix = value ?? "";
			RebuildSpriteList();
		}
	}

	public bool isPlaying { get { return mActive; } }

	void Start()
	{
		RebuildSpriteList();
	}

	void Update()
	{
		if (!mActive || mNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (rate < mDelta)
		{
			mDelta -= rate;
			if (++mIndex >= mNames.Count)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (!mActive) break;
			mSprite.spriteName = mNames[mIndex];
		}
	}

	// Plays again from the first frame.
	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mSprite != null && mNames.Count > 0) mSprite.spriteName = mNames[mIndex];
	}

	void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mNames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			foreach (UISpriteData sd in mSprite.atlas.spriteList)
			{
				if (sd != null && sd.name != null && (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix, System.StringComparison.Ordinal))) mNames.Add(sd.name);
			}
			mNames.Sort(string.CompareOrdinal);
		}
		mIndex = 0;
	}
}
