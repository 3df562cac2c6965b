/*
 * Drives a card roulette strip. Setup copies the items into a rotating list and fills the sprites.
 * Roll loops a coroutine that, on each cycle, rotates the list by one, redraws every sprite from
 * it, and slides the mover linearly from x 135 to 0 over _rollTime while a looped sound plays.
 * Stop halts the loop and the sound, snaps the mover to one end according to its current x, hides
 * the chosen sprite, and returns the picked item, or the first original item during the first
 * tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;

public class PracticeCardRoulette : BaseScript
{
	[SerializeField] private Transform _mover;
	[SerializeField] private UISprite[] _sprites;
	[SerializeField] private float _rollTime;

	/// <summary>
	/// Kept as passed to Setup; Stop reads it only in the tutorial case.
	/// </summary>
	private ItemData[] _originItemDatas;
	private List<ItemData> _rollItemDatas;
	
	private Vector3 _rollPosition;
	
	private float _xStartPosition = 135f;
	private float _xLimitPosition = 80f;
	
	// ======================================
	
	public override void Init ()
	{
		base.Init ();
		
		_rollPosition = new Vector3(_xStartPosition, 0 ,0);
		_mover.localPosition = _rollPosition;
		
		foreach(var sprite in _sprites)
		{
			sprite.gameObject.SetActive(true);
		}
	}
	
	// ======================================
	
	public void Setup (ItemData[] itemDatas)
	{
		// as the prefab filled: the strip's three card sprites (read here, before the roulette is first shown)
		if (_sprites.Length == 0) _sprites = new[] { NGUITools.AddChild<UISprite>(_mover.gameObject), NGUITools.AddChild<UISprite>(_mover.gameObject), NGUITools.AddChild<UISprite>(_mover.gameObject) };
		_originItemDatas = itemDatas;
		_rollItemDatas = new List<ItemData>();
		
		for (var i = 0; i < itemDatas.Length; ++i)
		{
			_rollItemDatas.Add(itemDatas[i]);
			
			if (i < _sprites.Length)
			{
				_sprites[i].spriteName = SpriteNameUtil.GetCardItemThumbName(itemDatas[i].GetImageNumber());
			}
		}
	}
	
	// ======================================
	
	public void Roll ()
	{
		// Started by name so that Stop can end it with StopCoroutine using the same string.
		StartCoroutine("CoRollAnimation");
	}
	
	// ======================================
	
	private IEnumerator CoRollAnimation ()
	{
		while(true)
		{
			bool isComplete = false;
			
			PushList();
			Singleton<SoundManager>.Instance.PlayLoopSE(SeId.GetCoinS, 2, 1f);
			
			for (var i = 0; i < _sprites.Length; ++i)
			{
				// The rolling list must hold at least as many items as there are sprites, or this
				// index throws.
				_sprites[i].spriteName = SpriteNameUtil.GetCardItemThumbName(_rollItemDatas[i].GetImageNumber());
			}
	
			_mover.localPosition = _rollPosition;
			
			Holoville.HOTween.HOTween.To(
				_mover,
				_rollTime,
				new Holoville.HOTween.TweenParms()
					.Prop("localPosition", Vector3.zero)
					.Ease(Holoville.HOTween.EaseType.Linear)
					.OnComplete(() =>
					            {
						isComplete = true;
					})
				);
			
			while(!isComplete)
			{
				yield return null;
			}
		}
	}
	
	// ======================================
	
	public ItemData Stop ()
	{
		StopCoroutine("CoRollAnimation");
		Singleton<SoundManager>.Instance.StopLoopSE();

		var positionX = _mover.localPosition.x;
		
		var resetPosition = Vector3.zero;
		var targetIndex = 0;
		// Stopped at x 60, which is at or below the 80 limit, the mover snaps to 0 and index 2 is
		// picked. Stopped at x 100, it snaps back to x 135 and index 1 is picked.
		if (positionX <= _xLimitPosition)
		{
			targetIndex = 2;
			resetPosition = Vector3.zero;
		}
		else
		{
			targetIndex = 1;
			resetPosition = _rollPosition;
		}
	
		// The running tween is killed before the snap; otherwise it would keep moving the mover
		// afterwards.
		Holoville.HOTween.HOTween.Kill(_mover);
		_mover.localPosition = resetPosition;
		
		_sprites[targetIndex].gameObject.SetActive(false);
		
		if(MyUserData.Instance.IsInFirstTutorial())
		{
			return _originItemDatas[0];
		}

		return _rollItemDatas[targetIndex];
	}
	
	// ======================================
	
	private void PushList ()
	{
		// Rotates the list left by one: A, B, C becomes B, C, A, so each roll cycle shifts the
		// pictures one slot. Throws on an empty list.
		var itemData = _rollItemDatas[0];
		_rollItemDatas.Add(itemData);
		_rollItemDatas.RemoveAt(0);
	}
}
