/*
 * Keeps a free list of standing positions for avatars. Awake copies the configured positions into
 * _cachePositions. GetPosition() takes from the front, ReturnPosition appends to the back, and
 * GetPosition(int) takes a given index, so returned positions are handed out again in the order
 * they came back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// コーアスの戦闘ポジションを管理
/// </summary>
public class CorpsPositionManager : BaseScript
{
	[SerializeField] private List<CorpsAvatarPosition> _positions = new List<CorpsAvatarPosition>();
	private List<CorpsAvatarPosition> _cachePositions;

	public override void Awake()
	{
		base.Awake();
		// as the scene file filled: the stage's standing points, numbered from the boss's
		for (int i = _positions.Count; i < 6; i++) { _positions.Add(NGUITools.AddChild<CorpsAvatarPosition>(gameObject)); _positions[i].index = i; }
		// The free list is rebuilt from every configured position, so all of them start out free.
		if (_cachePositions == null) 
		{
			_cachePositions = new List<CorpsAvatarPosition>();
		}
		_cachePositions.Clear();
		_cachePositions.AddRange(_positions);
	}

	/// <summary>
	/// ポジション取得
	/// avatarManagerから呼び、avatarManager側からも返却される。
	/// </summary>
	public CorpsAvatarPosition GetPosition()
	{
		// When the list is empty it logs an error and hands out the first configured position
		// again, so two avatars can share it.
		if (_cachePositions.Count <= 0)	{
			Debug.LogError("Position shortage");
			_cachePositions.Add(_positions[0]);
		}
		var position = _cachePositions[0];
		_cachePositions.RemoveAt(0);
		return position;
	}

	/// <summary>
	/// ポジション返却
	/// </summary>
	public void ReturnPosition(CorpsAvatarPosition position)
	{
		// Duplicates are not checked, so each position must be returned only once.
		_cachePositions.Add(position);
	}

	public CorpsAvatarPosition GetPosition (int index)
	{
		// Returns null when no free position has that index, and removes every free entry with the
		// index.
		var position = _cachePositions.Find(p => p.index == index);
		_cachePositions.RemoveAll(p => p.index == index); 
		return position;
	}
}
