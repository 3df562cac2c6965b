/*
 * Shows the first level stars of a row, applying a level change in the next Update and then asking
 * the UITable to lay the row out again.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Common;

[RequireComponent(typeof(UITable))]
public class SkillLevelStars : BaseScript
{
	private UITable _table;

	[SerializeField]
	private UISprite[] _stars = new UISprite[0];

	private uint _level;
	public uint level
	{
		get{ return _level; }
		set{
			if (_level != value) {
				_isDirty = true;
			}
			_level = value;

		}
	}

	public override void Awake()
	{
		base.Awake ();

		_table = GetComponent<UITable> ();
	}

	public override void Init()
	{
		base.Init ();
	}

	private bool _isDirty;

	void Update(){
		if (!_isDirty) {
			return;
		}
		_isDirty = false;

		for (int i = 0; i < _stars.Length; i++) {
			// Level 2 with five stars keeps stars 0 and 1 active and hides the rest.
			_stars [i].gameObject.SetActive (i < _level);
		}

		_table.repositionNow = true;
	}
}
