/*
 * Shows the glove sprite "glove_1" on Setup, and Change swaps it to "glove_2".
 */
using DG.Tweening;
using Holoville.HOTween;
using UnityEngine;

public class MiniGameKnockGlove : MonoBehaviour
{
	[SerializeField]
	UISprite _sprite;

	public void Setup()
	{
		_sprite.spriteName = "glove_1";
	}

	void Change()
	{
		_sprite.spriteName = "glove_2";
	}
}
