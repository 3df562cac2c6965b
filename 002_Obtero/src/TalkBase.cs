/*
 * Base for a press-driven talk: TalkPlay stores the callback and completion mode and loads the
 * story's lines for the player name given to SetUp, and each press on the collider then advances
 * one line through TalkNext. The line index only moves forward, and once it reaches the list count
 * the talk completes and runs the callback once. The isTalking setter ties the collider's enabled
 * state to whether a talk is running.
 */
using System;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models;
using Obtero.Models.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TalkBase : BaseScript {
	public delegate void TalkStartDelegate();
	public delegate void TalkCompleteDelegate();

	public enum CompleteType {
		None,
		Tap,
		Hide,
		HideFukidashi,
	}

	/// <summary>
	/// Index of the next line GetNextSerif will return.
	/// </summary>
	protected int _serifCount;
	protected List<StorySerifLargeData> _serifList;
	protected TalkCompleteDelegate _callback;
	protected CompleteType _completeType;

	private bool _isTalking;
	protected string _playerName = string.Empty;

	public virtual bool isTalking {
		get { return _isTalking; }
		// Needs a Collider on the same object; disabling it stops presses whenever no talk runs.
		protected set { _isTalking = value; GetComponent<Collider>().enabled = value; }
	}

	/// <summary>
	/// True once no lines remain; an empty list counts as last from the start.
	/// </summary>
	protected bool isLast { get { return _serifList.Count <= _serifCount; } }


	#region public method
	public override void Init() {
		base.Init();
		isTalking = false;
	}

	public virtual void SetUp(string playerName) {
		_playerName = playerName;
	}

	public virtual void TalkPlay(
			StoryData story,
			TalkCompleteDelegate callback = null,
			CompleteType completeType = CompleteType.None,
			PlayerMinimumData companionPlayer = null) {

		_callback = callback;
		_completeType = completeType;
		// SetUp has to run before this for the player name to reach the lines; otherwise the empty
		// default is passed.
		_serifList = story.GetStorySerifs(_playerName, companionPlayer);
		_serifCount = 0;
	}

	/// <summary>
	/// 会話を進める
	/// </summary>
	public virtual void TalkNext() {
		if (!isTalking) {
			return;
		}

		//次のセリフ
		var data = GetNextSerif();
		if (data == null) {
			TalkComplete();
			return;
		}
	}

	/// <summary>
	/// 次のセリフを返す
	/// </summary>
	protected StorySerifLargeData GetNextSerif() {
		if (isLast) {
			return null;
		}

		// Returns the current line, then moves the index, so three lines give indices 0, 1, 2 and
		// then null.
		return _serifList[_serifCount++];
	}

	protected virtual void TalkComplete() {
		isTalking = false;

		//コールバック
		if (_callback != null) {
			// The callback is cleared before it runs, so a TalkPlay inside it may set a new
			// callback that is kept.
			var callback = _callback;
			_callback = null;
			callback();
		}
	}

	/// <summary>
	/// キャラクターが非表示になる
	/// </summary>
	public virtual void Hide(TalkCompleteDelegate callback = null) {
		if (callback != null) callback();
	}
	#endregion

	#region private method
	/// <summary>
	/// Only the press-down edge advances the talk.
	/// </summary>
	protected virtual void OnPress(bool isDown) {
		if (isDown) {
			TalkNext();
		}
	}
	#endregion
}
