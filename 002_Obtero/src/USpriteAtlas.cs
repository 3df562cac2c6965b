/*
 * Holds a serialized list of sprites looked up by name. AddSprite skips duplicates, and GetSprite
 * scans the list in order and returns the first match, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class USpriteAtlas : MonoBehaviour {
	[SerializeField]
	List<Sprite> _spriteList = new List<Sprite>();

	public List<Sprite> spriteList
	{
		get
		{
			return _spriteList;
		}
	}
	public void AddSprite(Sprite sprite)
	{
		if (_spriteList.Contains(sprite) == false)
		{
			_spriteList.Add(sprite);
		}
	}
	public Sprite GetSprite(string name)
	{
		for (int i = 0; i < _spriteList.Count; ++i)
		{
			if (_spriteList[i].name == name)
			{
				return _spriteList[i];
			}
		}

		return null;
	}
	public void Clear()
	{
		_spriteList.Clear();
	}
}
